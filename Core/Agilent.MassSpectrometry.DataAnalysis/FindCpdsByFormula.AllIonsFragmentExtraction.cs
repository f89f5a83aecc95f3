/*
 * Handles fragment ions for find-by-formula on all-ions and high/low energy data, driven by the
 * parameter object m_fbfp and by the delay and unit fields shared across this partial class. For
 * each formula hit of a compound, expected fragment m/z values come from the spectral library or,
 * failing that, from the compound's high-energy spectrum annotated against the hit formula.
 * GetFragIonsForCpd merges these into one consolidated list per compound, using an m/z tolerance.
 * That list becomes one single-m/z EIC range per fragment, bounded either by the compound's
 * elution window widened by the noise length or by a window around the library retention time.
 * Saved abundances and peak lists let fragment chromatograms be rebuilt without rereading data,
 * and helpers colour the confirmed ions and build a spectrum of them alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataTools;
using Agilent.MassSpectrometry.GeniePeakDetect;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region compound
    ///<summary>
    /// To find compounds based on formula of known hit
    /// Decisions are explained in method docs
    ///</summary>
    /// <summary>
    /// 12/18/2013
    /// Find Compounds By Formula
    /// </summary>
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Copies the low-energy acquisition settings and the all-ions, EI and confirmation flags
        /// from m_fbfp onto the compound details, and attaches the fragment details. The attached
        /// value comes from an "as" cast, so a fragment-details object that is not a
        /// CpdFragmentDetails is stored as null.
        /// </summary>
        private void UpdateCpdDetails(CpdDetailsFindByFormula cpdDetails,
            ICpdFragmentDetails cpdFragDetails)
        {
            cpdDetails.CpdFragDetails = cpdFragDetails as CpdFragmentDetails;

            cpdDetails.FragmentorVoltage = m_fbfp.Low_FV;
            cpdDetails.CollisionEnergy = m_fbfp.Low_CE;
            cpdDetails.MS1ScanType = m_fbfp.ms1ScanType;
            cpdDetails.bAllIonsData = m_fbfp.bAllIonsData;
            cpdDetails.bEIData = m_fbfp.bEIData;

            cpdDetails.bDoFragIonConfirm = m_fbfp.bDoFragIonConfirm;

            // Deisotope parameters already on the details are kept; m_fbfp's values fill them only
            // when none are set.
            if (cpdDetails.MsMsDeisotopeParameters == null)
            {
                cpdDetails.MsMsDeisotopeParameters = m_fbfp.MsMsPfParameters;
            }

        }
        /// <summary>
        /// Create CpdFragmentDetail 
        /// </summary>
        /// <returns></returns>
        private ICpdFragmentDetails CreateCpdFragDetails()
        {
            // A new details object is built on each call, so compounds never share one. It carries
            // the high-energy CE and FV lists and the device and storage type, plus the
            // confirmation rule: either an absolute count of confirmed fragments or a percent
            // threshold, and whether the molecular ion may be missing.
            ICpdFragmentDetails cpdFragDetails = new CpdFragmentDetails();

            cpdFragDetails.CEHighE = m_fbfp.High_CEs;
            cpdFragDetails.FVHighE = m_fbfp.High_FVs;

            cpdFragDetails.bMultipleCEs = m_fbfp.bMultipleCEs;
            cpdFragDetails.DevType = m_fbfp.DevType;
            cpdFragDetails.MSStorageType = m_fbfp.MsStorageType;

            cpdFragDetails.BConfirmBasedOnAbsNum = m_fbfp.bConfirmBasedOnAbsNum;
            cpdFragDetails.bMolecularIonOptional = m_fbfp.bMolecularIonOptional;
            cpdFragDetails.NumOfConfFragRequired = m_fbfp.NumOfConfirmedFragments;
            cpdFragDetails.ConfirmPercentThreshold = m_fbfp.PercentOfConfirmedFragments;
            return cpdFragDetails;
        }
        /// <summary>
        /// Walks every formula hit of the compound and gathers each hit's expected fragment m/z
        /// values into consolidatedfragIonList, which is passed by ref and may already hold
        /// entries. An m/z within tolerance of an existing entry adds no entry; instead, the hit's
        /// bare name is appended to that entry's parent names. dbTargetRT and CpdHighEnergySpectrum
        /// are overwritten by each hit that reaches the library or the spectrum path, so the last
        /// such hit decides both.
        /// </summary>
        private void GetFragIonsForCpd(XYMath xyMath,
                                       ICpdDbAccessor dbAccessor,
                                       ICompound cpd,
                                       ref List<FragIonProcessInfo> consolidatedfragIonList,
                                       ref IMassSpectrum CpdHighEnergySpectrum,
                                       out double dbTargetRT)
        {
            dbTargetRT = 0;
            bool expctFragFromLibrary = false;
            IFbfResult fbfpHit = null;
            int fbfpDbId = -1;
            bool bFoundNewIon = false;

            // Precision handed to AbsUncertainty along with AllIonsMZComparisionType, which turns
            // it into an absolute tolerance at a given m/z. For example, if that tolerance is 0.01
            // at m/z 500.000, a library ion at 500.008 merges into the 500.000 entry.
            const double currentAutoPrecision = 20.0;

            IFbfResultList fbfList = cpd.ResultList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;

            // Holds every m/z of the library spectra used for a hit, keyed by the database
            // compound name. Only the first hit with a given name is stored, and the dictionary is
            // used only to cross-tag shared ions after the loop.
            Dictionary<string, List<double>> candidateIonDict = new Dictionary<string, List<double>>(); //Dictionary<Name, List<MZ>>

            for (int iHit = 0; iHit < fbfList.Count; iHit++)
            {
                fbfpHit = fbfList[iHit];

                fbfpDbId = fbfpHit.DbCompoundId;
                expctFragFromLibrary = false;
                List<double> candidates = null;
                List<double> fragIonsInLib = null;
                // For a user database, a hit needs a database id, and the library is tried first.
                // The high-energy spectrum is the fallback only when the library is not the
                // required ion source and the data is not EI; otherwise an empty library result
                // leaves nothing for that hit.
                if (m_fbfp.TargetSource == FormulaSource.UserDB)
                {
                    // We can't get an explicit fragment Ion list if there's no
                    // DbCompoundID in the hits (e.g. Batch Processing was performed, 
                    // using /instrument to specify the spectral library source).
                    // Revert to using formulae in that situation.
                    if (fbfpDbId == -1) continue;
                    //get the fragment ion from the library
                    fragIonsInLib = GetExpectedFragIonsForHitFromLibrary(dbAccessor, cpd.IonPolarity, fbfpDbId, fbfpHit, out candidates, out dbTargetRT);
                    // The compound's FragmentIonsSource is set per hit, so after the loop it
                    // reflects the last hit that produced ions.
                    if (fragIonsInLib != null && fragIonsInLib.Count > 0)
                    {
                        expctFragFromLibrary = true;
                        cpd.FragmentIonsSource = FragmentIonSource.Library;

                        if (!candidateIonDict.ContainsKey(fbfpHit.DbCompoundName))
                            candidateIonDict.Add(fbfpHit.DbCompoundName, candidates);
                    }
                    else if (!m_fbfp.bLibraryAsIonSource && !m_fbfp.bEIData)
                    {
                        fragIonsInLib = GetExpectFragIonFromHighEnergySpectrum(cpd, CleanFormula(fbfpHit.TargetFormula), out CpdHighEnergySpectrum);
                        cpd.FragmentIonsSource = FragmentIonSource.ExpectedFragment;
                        if (fragIonsInLib == null)
                        {
                            continue;
                        }
                        else if (fragIonsInLib.Count == 0)//Ion is empty,continue
                        {
                            continue;
                        }
                    }
                }
                else if (!m_fbfp.bEIData)
                {
                    fragIonsInLib = GetExpectFragIonFromHighEnergySpectrum(cpd, CleanFormula(fbfpHit.TargetFormula), out CpdHighEnergySpectrum);
                    cpd.FragmentIonsSource = FragmentIonSource.ExpectedFragment;
                    if (fragIonsInLib == null || fragIonsInLib.Count == 0)//sanity check
                    {
                        continue;
                    }
                }
                if (fragIonsInLib == null)
                    continue;
                foreach (double library_mz in fragIonsInLib)
                {
                    double mz = (double)library_mz;
                    bFoundNewIon = false;
                    foreach (FragIonProcessInfo info in consolidatedfragIonList)
                    {
                        // The tolerance is computed at the existing entry's m/z, not the new
                        // ion's, and the first entry within tolerance takes the match.
                        double currenttolerance = xyMath.AbsUncertainty(info.mz, currentAutoPrecision, m_fbfp.AllIonsMZComparisionType);
                        if (Math.Abs(info.mz - mz) <= currenttolerance)
                        {
                            bFoundNewIon = true;
                            // This is a substring test on the semicolon-joined names, so a hit
                            // whose name already appears anywhere in the string is not appended
                            // again.
                            if (info.parentCpdName.Contains(fbfpHit.BareCompoundName))
                                break;
                            info.parentCpdName = info.parentCpdName + ";" + fbfpHit.BareCompoundName;
                            break;
                        }
                    }

                    if (bFoundNewIon)
                        continue;

                    // A new entry starts out confirmed, with its source recorded as library or
                    // expected fragment, according to the path that produced this hit's ions.
                    FragIonProcessInfo fragInfo = new FragIonProcessInfo();
                    fragInfo.ionConfirmed = true;
                    fragInfo.mz = mz;
                    fragInfo.parentCpdName = fbfpHit.BareCompoundName;

                    if (expctFragFromLibrary)
                        fragInfo.fragIonSource = FragmentIonSource.Library;
                    else
                        fragInfo.fragIonSource = FragmentIonSource.ExpectedFragment;

                    consolidatedfragIonList.Add(fragInfo);
                }
            }


            // With two or more library candidates, each consolidated ion is tagged with every
            // other candidate whose nearest library m/z is equal or within the same tolerance, as
            // ";<name >". This marks ions that several candidate compounds could explain.
            // Candidates already named in the entry are skipped.
            if (candidateIonDict.Count > 1) //if only 1 candidate cpd, there's no need to find potential ions
            {
                foreach (FragIonProcessInfo processInfo in consolidatedfragIonList)
                {
                    Func<double, double> diffFromIonMZ = null;
                    foreach (var candidate in candidateIonDict)
                    {
                        if (processInfo.parentCpdName.Contains(candidate.Key))
                            continue;
                        List<double> candidateIonList = candidate.Value;
                        diffFromIonMZ = n => Math.Abs((processInfo.mz - n));
                        double minDifference = candidateIonList.Min(diffFromIonMZ);
                        if (minDifference == 0) //same ion (does not include the min vs max cases)
                            processInfo.parentCpdName = processInfo.parentCpdName + ";" + "<" + candidate.Key + " >";
                        else
                        {
                            double currentTolerance = xyMath.AbsUncertainty(processInfo.mz, currentAutoPrecision, m_fbfp.AllIonsMZComparisionType);

                            if (minDifference <= currentTolerance)
                                processInfo.parentCpdName = processInfo.parentCpdName + ";" + "<" + candidate.Key + " >";
                        }
                    }
                }
            }

            // The log covers the whole consolidated list, including any entries present before
            // this call.
            if (S_LogAllIons)
            {
                List<Double> fraglist = new List<Double>();
                foreach (FragIonProcessInfo info in consolidatedfragIonList)
                {
                    fraglist.Add(info.mz);
                }
                LogSelectedFragmentIons(fraglist, cpd);
            }
        }

        /// <summary>
        /// The fragment ions the library expects for a hit: the library spectra of the database
        /// compound, kept to the collision energies acquired (when they must be), to the hit's
        /// polarity and, where any match, to the hit's ion species; each scaled by its species'
        /// share of the hit and summed; the most abundant ions of the sum that are not precursors.
        /// candidates are the m/z values of every spectrum kept; dbTargetRT is the hit's database
        /// retention time (0 when it has none). Null when the library holds no spectrum for it.
        /// </summary>
        private List<double> GetExpectedFragIonsForHitFromLibrary(ICpdDbAccessor dbAccessor, IonPolarity ionPolarity,
            int dbCompoundId, IFbfResult fbfHit, out List<double> candidates, out double dbTargetRT)
        {
            candidates = new List<double>();
            // The hit's database RT is set before any other check, so it is returned even when the
            // method then returns null for lack of spectra. A NaN RT leaves it at 0.
            dbTargetRT = 0;
            if (fbfHit != null && !double.IsNaN(fbfHit.DbRT))
            {
                dbTargetRT = fbfHit.DbRT;
            }
            if (dbAccessor == null)
            {
                return null;
            }
            List<LibSpectrumInfo> spectra = dbAccessor.SearchSpectrumByID(dbCompoundId);
            if (spectra == null || spectra.Count == 0)
            {
                return null;
            }
            // CE filtering applies only to QTOF data with at least one high-energy CE. If it
            // removes every spectrum, there is no library result for this hit.
            if (NeedToFilterLibSpectraWithCE())
            {
                spectra = FindSpectraWithCloselyMatchedCEs(spectra);
                if (spectra == null || spectra.Count == 0)
                {
                    return null;
                }
            }
            spectra = FilterWithPolarity(spectra, ionPolarity);
            Dictionary<string, double> speciesScaling = FindSpeciesAndMaxIntensity(fbfHit);
            // Species filtering narrows the list only when some spectrum matches a species of the
            // hit; otherwise all spectra of the right polarity are kept.
            List<LibSpectrumInfo> speciesSpectra = FilterWithIonSpecies(spectra, new List<string>(speciesScaling.Keys));
            if (speciesSpectra.Count > 0)
            {
                spectra = speciesSpectra;
            }
            if (spectra.Count == 0)
            {
                return null;
            }
            // Candidates take every x value of every kept spectrum, not just the ions finally
            // chosen, so that cross-tagging in GetFragIonsForCpd can match against the full
            // library spectra.
            foreach (LibSpectrumInfo spectrum in spectra)
            {
                if (spectrum.XValues != null)
                {
                    candidates.AddRange(spectrum.XValues);
                }
            }

            double[] sumXValues;
            float[] sumYValues;
            List<double> precursorIons;
            UncertaintyType uncertaintyType;
            // Each spectrum is scaled by its species' relative abundance from
            // FindSpeciesAndMaxIntensity before the spectra are summed. The summed arrays and the
            // precursor ions then feed the abundance ranking.
            AddUpSpectraXYvalues(spectra, new XYMath(), speciesScaling, out sumXValues, out sumYValues, out precursorIons, out uncertaintyType);
            if (sumXValues == null || sumYValues == null)
            {
                return null;
            }
            return FindNMostAbundantIons(sumXValues, sumYValues, precursorIons, ionPolarity, 0.0, true);
        }

        /// <summary>
        /// Reads the hit as a list of peak infos and collects its distinct non-empty ion species.
        /// For each species it takes the largest CalculatedAbundance, then divides every species'
        /// value by the largest of all. Example: M+H peaking at 800 and M+Na at 200 give M+H 1.0
        /// and M+Na 0.25. The result is empty when the hit is null, is not a peak list, has no
        /// species, or its largest abundance is exactly zero.
        /// </summary>
        private Dictionary<string, double> FindSpeciesAndMaxIntensity(
            IFbfResult fbfHit)
        {
            // return abundance relative to max abundance of fbf hit 
            Dictionary<string, double> speciesDict = new Dictionary<string, double>();

            if (fbfHit == null)
                return speciesDict;
            List<string> specieList = new List<string>();

            // An "as" cast: a hit that does not implement the list interface yields null here and
            // an empty result.
            IList<IMsPeakInfo> msPeakInfoList = fbfHit as IList<IMsPeakInfo>;
            if (msPeakInfoList == null)
                return speciesDict;
            for (int i = 0; i < msPeakInfoList.Count; i++)
            {
                string ionSpecies = msPeakInfoList[i].IonSpecies;
                if (ionSpecies != null && ionSpecies != string.Empty
                    && !specieList.Contains(ionSpecies))
                    specieList.Add(ionSpecies);
            }

            if (specieList.Count == 0) //no ion Species
                return speciesDict;

            double maxAbundance = double.MinValue;
            Dictionary<string, double> tempSpeciesDict = new Dictionary<string, double>(); //to hold intermediate result
            for (int i = 0; i < specieList.Count; i++)
            {
                IEnumerable<IMsPeakInfo> msPeakList =
                    msPeakInfoList.Where(a => a.IonSpecies == specieList[i]);

                if (msPeakList != null && msPeakList.Count() > 0)
                {
                    double maxAb = msPeakList.Max(a => a.CalculatedAbundance);
                    tempSpeciesDict.Add(specieList[i], maxAb);
                    if (maxAb > maxAbundance)
                    {
                        maxAbundance = maxAb;
                    }
                }
            }

            // Returning the empty dictionary here avoids dividing by zero. Callers then see no
            // species and skip species filtering and scaling.
            if (maxAbundance == 0d)
                return speciesDict;

            //now update the dict with normalized value relative to max, from 0 to 1
            foreach (KeyValuePair<string, double> specieDictEntry in tempSpeciesDict)
            {
                speciesDict.Add(specieDictEntry.Key, specieDictEntry.Value / maxAbundance);
            }

            return speciesDict;
        }

        //Convert EIChromatogram's x array to MS Unit
        private void ConvertAllIonsFXDataToAppUnitsDelayTime(IFXData CpdHighEnergySpectrum)
        {
            // The data object is changed in place: units are converted first, using the
            // application unit set and the converter, and then the original MS delay time is
            // applied. Each step runs only when its non-standard flag is set.
            if (m_appHasNonStdUnits)
            {
                IConvertibleValueContainer convValueContainer = CpdHighEnergySpectrum;
                convValueContainer.ConvertUnits(m_psetAppUnits, m_unitConverter);
            }

            if (m_appHasNonStdDelay)
            {
                IDelayTimeContainer delayTimeContainer = CpdHighEnergySpectrum as IDelayTimeContainer;
                delayTimeContainer.AdjustToDelay(m_originalMsDelayTime);
            }
        }

        /// <summary>
        /// Sets StartIndex and EndIndex to -1 on every peak except pkIndex, or on every peak when
        /// emptyAll is true. A null list or a pkIndex of -1 returns at once, so nothing is cleared
        /// in that case, even with emptyAll.
        /// </summary>
        private void EmptyNonLwTargetPeak(
            ILwChromPeakList chromPkList, int pkIndex, bool emptyAll)
        {
            if (chromPkList == null || pkIndex == -1)
                return;
            for (int i = 0; i < chromPkList.Count; i++)
            {
                if (!emptyAll)
                {
                    if (i != pkIndex)
                    {
                        ILwChromPeak pk = chromPkList[i];
                        pk.StartIndex = -1;//do not need start
                        pk.EndIndex = -1;
                    }
                }
                else
                {
                    ILwChromPeak pk = chromPkList[i];
                    pk.StartIndex = -1;//do not need start
                    pk.EndIndex = -1;
                }
            }
        }


        /// <summary>
        /// The same clearing as EmptyNonLwTargetPeak, for the core peak list type; each entry is
        /// cast to IChromPeak before its indexes are reset.
        /// </summary>
        private void EmptyNonCoreTargetPeak(
            IChromPeakList chromPkList, int pkIndex, bool emptyAll)
        {
            if (chromPkList == null || pkIndex == -1)
                return;
            for (int i = 0; i < chromPkList.Count; i++)
            {
                if (!emptyAll)
                {
                    if (i != pkIndex)
                    {
                        IChromPeak pk = chromPkList[i] as IChromPeak;
                        pk.StartIndex = -1;//do not need start
                        pk.EndIndex = -1;
                    }
                }
                else
                {
                    IChromPeak pk = chromPkList[i] as IChromPeak;
                    pk.StartIndex = -1;//do not need start
                    pk.EndIndex = -1;
                }
            }
        }

        /// The approximation of the form y = A0 - A1 cos(2*pi*n/(N-1)) + A2 cos(4*pi*n/(N-1))- ...+ AN*cos(2*N*pi*n/(N-1)), 
        /// where the parameters A0, A1, ... ,AN are fixed coefficients.
        private double CalculateHammingWindowParam(int n, int totalPoints)
        {
            double yValue = 1;
            if (totalPoints != 1)
            {
                yValue = 0.363581900 - 0.489177500 * Math.Cos(2 * Math.PI * n / (totalPoints - 1))
                    + 0.136599520 * Math.Cos(4 * Math.PI * n / (totalPoints - 1))
                        - 0.010641100 * Math.Cos(6 * Math.PI * n / (totalPoints - 1));
            }
            return yValue;
        }
        /// <summary>
        /// filter the ion chromogram with hamming windown
        /// </summary>
        /// <param name="yArray"></param>
        private float[] FilterYArrayWithHammingWindow(float[] yArray)
        {
            if (yArray == null || yArray.Length <= 1)
                return yArray;
            //do the filtering
            double yCoefficient = 1; //yValue of Hamming windown with chg msIndexInChromTotalPoints
            List<float> newYArray = new List<float>();

            for (int i = 0; i < yArray.Length; i++)
            {
                yCoefficient = CalculateHammingWindowParam(i, yArray.Length);
                newYArray.Add((float)(yCoefficient * yArray[i]));
            }

            return newYArray.ToArray();
        }
        /// <summary>
        /// Stores what is needed to rebuild this fragment's chromatogram without rereading data:
        /// its abundances, a clone of the scan record info, and the chromatogram filter. The x
        /// array is stored only once per compound, from the first fragment saved; later fragments
        /// reuse that master array in ReextractFragChromAtograms.
        /// </summary>
        private void SaveFragEICExtractionInfo(FragIonProcessInfo fragProcessIngo,
            IBDAChromData bdaChromData, ICpdFragmentDetails cpdFragDetails)
        {
            int len = bdaChromData.XArray.Count();
            fragProcessIngo.abundanceList = new float[len];

            Array.Copy(bdaChromData.YArray, fragProcessIngo.abundanceList, len);
            fragProcessIngo.msOverallScanRecordInfo = (MSOverallScanRecordInfo)(bdaChromData as BDAChromData).MSOverallScanRecordInformation.Clone();
            fragProcessIngo.chromFilter = (bdaChromData as BDAChromData).ChromFilter as BDAChromFilter;

            if (cpdFragDetails.XArrayMaster == null)
            {
                cpdFragDetails.XArrayMaster = new double[len];
                Array.Copy(bdaChromData.XArray, cpdFragDetails.XArrayMaster, len);
            }
        }

        /// <summary>
        /// For each confirmed fragment, marks the spectrum peak nearest its m/z as green and as a
        /// queried ion type. No distance limit is checked here, so a confirmed ion always marks
        /// some peak when the list is non-empty.
        /// </summary>
        private void ColorFragmentIonsInSpectrum(IMassSpectrum CpdHighEnergySpectrum,
          List<FragIonProcessInfo> fragIonsTargetsForCpd)
        {
            if (CpdHighEnergySpectrum == null ||
                CpdHighEnergySpectrum.PeakList == null ||
                CpdHighEnergySpectrum.PeakList.Count == 0 ||
                fragIonsTargetsForCpd == null ||
                fragIonsTargetsForCpd.Count == 0)
                return;
            IMsPeakList peakList = CpdHighEnergySpectrum.PeakList as IMsPeakList;
            //color ions
            for (int i = 0; i < fragIonsTargetsForCpd.Count; i++)
            {
                double ionMZ = fragIonsTargetsForCpd[i].mz;
                if (fragIonsTargetsForCpd[i].ionConfirmed)
                {
                    int pkIndex = peakList.NearestPeak(ResultAttribute.Mass, ionMZ, ClosestType.Closest);
                    if (pkIndex >= 0)
                    {
                        IMsPeak pk = peakList[pkIndex] as IMsPeak;
                        pk.Color = Color.Green;
                        pk.ObservedIonType = ObservedIonType.Querried;
                    }
                }
            }
        }
        /// <summary>
        /// A spectrum of the confirmed fragment ions alone: for each confirmed fragment the peak
        /// of the high energy spectrum nearest its m/z, with the spectrum's source and times.
        /// Null without a spectrum or when no fragment found its peak.
        /// </summary>
        private IMassSpectrum ExtractCleanHighESpectrum(IMassSpectrum heSpectrum, ICompound cpd,
            IonPolarity ionPolarity, List<FragIonProcessInfo> fragIons)
        {
            if (heSpectrum == null || heSpectrum.PeakList == null || fragIons == null)
            {
                return null;
            }
            IMsPeakList hePeaks = heSpectrum.PeakList as IMsPeakList;
            if (hePeaks == null || hePeaks.Count == 0)
            {
                return null;
            }
            // Two fragments whose nearest peak is the same add that peak only once.
            List<int> usedIndexes = new List<int>();
            foreach (FragIonProcessInfo fragIon in fragIons)
            {
                if (!fragIon.ionConfirmed)
                {
                    continue;
                }
                int pkIndex = hePeaks.NearestPeak(ResultAttribute.Mass, fragIon.mz, ClosestType.Closest);
                if (pkIndex >= 0 && !usedIndexes.Contains(pkIndex))
                {
                    usedIndexes.Add(pkIndex);
                }
            }
            if (usedIndexes.Count == 0)
            {
                return null;
            }
            // Sorting the indexes keeps the peaks in the order of the source peak list. Cloning
            // them keeps the new spectrum from sharing peak objects with the high-energy spectrum.
            usedIndexes.Sort();
            IMsPeakList cleanPeaks = new MsPeakList<MsPeak>();
            foreach (int pkIndex in usedIndexes)
            {
                cleanPeaks.Add(((IMsPeak)hePeaks[pkIndex]).Clone());
            }
            IMassSpecDescription heDescription = heSpectrum.Description;
            return CreateCleanedSpectrum(cleanPeaks, heDescription.DataSource, ionPolarity,
                heDescription.AcqTimeRanges, null, cpd.CompoundNumber, SpecType.MassSpectrum);
        }

        /// <summary>
        /// Formats each m/z with the application precision for important ion masses and joins the
        /// results with ";". An empty list gives an empty string.
        /// </summary>
        private static string GetFormatedIonString(List<double> IonsWithNOEICPoints)
        {
            string noIonList = string.Empty;
            foreach (double mz in IonsWithNOEICPoints)
            {
                double noIon = (double)mz;
                IPrecisionInfo mzPrecision = PrecisionLibrary.GetPrecision(DataValueType.ImportantIonMass, DataUnit.MZ);
                string noIonvalue = BaseUtilities.FormatDouble(noIon, mzPrecision.PrecisionType, mzPrecision.Digits);
                if (noIonList == string.Empty)
                    noIonList = noIonvalue;
                else
                    noIonList = noIonList + ";" + noIonvalue;
            }
            return noIonList;
        }
        /// <summary>
        /// Cuts the chromatogram to the compound's StartTime to EndTime span. Each bound is the
        /// point equal to the time or the last point before it, and the search stops one point
        /// short of the end. Example: x = 1.0, 1.1, 1.2, 1.3, 1.4 with start 1.05 and end 1.32
        /// gives indexes 0 to 3, that is 4 points from 1.0 to 1.3. Both outputs stay null when a
        /// bound is not found or the right bound does not lie after the left one.
        /// </summary>
        private void FindRangeWithinElution(IBDAChromData iBDAChromData,
            out double[] xArrays, out float[] yArrays, ICompound cpd)
        {
            xArrays = null;
            yArrays = null;

            if (iBDAChromData == null || cpd == null)
                throw new ArgumentNullException(
                  "BDAChrom is null for function FindRangeWithinElution");

            // Returns with null outputs only when the compound has a top data point but no bottom
            // one; every other combination continues to the search.
            if (!cpd.HasValue(ResultAttribute.MsDatapointBottom) &&
                cpd.HasValue(ResultAttribute.MsDatapointTop))
                return;

            double[] xArray = iBDAChromData.XArray;
            float[] yArray = iBDAChromData.YArray;

            int cutoffLeftBoundIndex = -1;
            int cutoffRightBoundIndex = -1;

            //find the left boundry for cutoff
            for (int i = 0; i < iBDAChromData.TotalDataPoints - 1; i++)
            {
                if (xArray[i] == cpd.StartTime) // exact match
                {
                    cutoffLeftBoundIndex = i;
                    break;
                }
                else if (xArray[i] < cpd.StartTime && //shoudl be between i and i+1
                   xArray[i + 1] > cpd.StartTime)
                {
                    cutoffLeftBoundIndex = i;
                    break;
                }
            }
            if (cutoffLeftBoundIndex == -1)
                return;
            //find right bound
            for (int i = cutoffLeftBoundIndex + 1; i < iBDAChromData.TotalDataPoints - 1; i++)
            {
                if (xArray[i] == cpd.EndTime) // exact match
                {
                    cutoffRightBoundIndex = i;
                    break;
                }
                else if (xArray[i] < cpd.EndTime && //shoudl be between i and i+1
                   xArray[i + 1] > cpd.EndTime)
                {
                    cutoffRightBoundIndex = i;
                    break;
                }
            }

            //if start and end index are found
            if (cutoffRightBoundIndex != -1 && cutoffLeftBoundIndex < cutoffRightBoundIndex)
            {
                int totalpt = cutoffRightBoundIndex - cutoffLeftBoundIndex + 1;
                xArrays = new double[totalpt];
                yArrays = new float[totalpt];
                Array.Copy(xArray, cutoffLeftBoundIndex, xArrays, 0, totalpt);
                Array.Copy(yArray, cutoffLeftBoundIndex, yArrays, 0, totalpt);
            }
        }
        /// <summary>
        /// True at the first non-zero abundance. A null chromatogram, or one with only zeros or no
        /// points, gives false.
        /// </summary>
        private bool ChromHasNonZeroAbaundance(IBDAChromData iBDAChromData)
        {
            if (iBDAChromData == null)
                return false;
            foreach (float yValue in iBDAChromData.YArray)
            {
                if (yValue != 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Index of the peak whose CenterX lies nearest rt, with ties going to the earlier peak
        /// because the comparison is strict. The result is -1 for a null list, a NaN rt or an empty
        /// list.
        /// </summary>
        private int FindPkCloseToRT(IChromPeakList chromPkList, double rt)
        {
            int nearestPkIndex = -1;
            if (chromPkList == null || double.IsNaN(rt))
                return nearestPkIndex;

            double shortestPkXDistanceToRT = double.MaxValue;
            double thisPkXDistanceToRT = double.NaN;
            for (int j = 0; j < chromPkList.Count; j++)
            {
                thisPkXDistanceToRT = Math.Abs((chromPkList[j].CenterX - rt));
                if (thisPkXDistanceToRT < shortestPkXDistanceToRT)// iPkIndex will not be -1 ortherwise
                {
                    nearestPkIndex = j;
                    shortestPkXDistanceToRT = thisPkXDistanceToRT;
                }
            }
            return nearestPkIndex;
        }
        /// <summary>
        /// mutiple frag mass case
        /// Update the fragment EIC paramter
        /// </summary>
        /// <param name="multiEicParms"></param>
        /// <param name="consolidatedfragIonList"></param>
        private void UpdateFragEicParamWithMoelcularInfo(
            ref IBDAMultiEicParameters multiEicParms, List<FragIonProcessInfo> consolidatedfragIonList,
            ICompound cpd)
        {
            //find RT range for EIC extraction
            double cpdStart, cpdEnd;
            // The window is first converted to standard, non-delayed minutes so that it matches
            // the extraction parameters.
            ConvertCpdStartEndTimeTOStdNonDelayed(cpd, out cpdStart, out cpdEnd);

            //reset RT range in this case
            List<IEicRtMzRanges> eicRtMzList = new List<IEicRtMzRanges>();
            // Replaces any existing ranges with one entry per fragment, each holding a single m/z.
            // The RT window is widened on both sides by the desired noise length. Example: a
            // compound from 5.0 to 5.4 min with a noise length of 0.5 gives 4.5 to 5.9.
            for (int j = 0; j < consolidatedfragIonList.Count; j++)
            {
                IEicRtMzRanges eicEntry = new EicRtMzRanges();
                eicEntry.MzList = new List<double>();
                eicEntry.MzList.Add(consolidatedfragIonList[j].mz);

                //set the RT range of EIC extraction for SIC
                //using cpd Start and End time
                eicEntry.RtMax = cpdEnd + m_fbfp.psetSignalToNoise.DesiredNoiseLengthInMin;
                eicEntry.RtMin = cpdStart - m_fbfp.psetSignalToNoise.DesiredNoiseLengthInMin;

                eicRtMzList.Add(eicEntry);
            }
            multiEicParms.EicRtMzList = eicRtMzList;
        }

        /// <summary>
        /// Builds the same per-fragment entries as UpdateFragEicParamWithMoelcularInfo, but returns
        /// the list instead of assigning it to the EIC parameters.
        /// </summary>
        private List<IEicRtMzRanges> CreateExtractionMZListWithMoelcularInfo(
            List<FragIonProcessInfo> consolidatedfragIonList,ICompound cpd)
        {
            //find RT range for EIC extraction
            double cpdStart, cpdEnd;
            ConvertCpdStartEndTimeTOStdNonDelayed(cpd, out cpdStart, out cpdEnd);

            //reset RT range in this case
            List<IEicRtMzRanges> eicRtMzList = new List<IEicRtMzRanges>();
            for (int j = 0; j < consolidatedfragIonList.Count; j++)
            {
                IEicRtMzRanges eicEntry = new EicRtMzRanges();
                eicEntry.MzList = new List<double>();
                eicEntry.MzList.Add(consolidatedfragIonList[j].mz);

                //set the RT range of EIC extraction for SIC
                //using cpd Start and End time
                eicEntry.RtMax = cpdEnd + m_fbfp.psetSignalToNoise.DesiredNoiseLengthInMin;
                eicEntry.RtMin = cpdStart - m_fbfp.psetSignalToNoise.DesiredNoiseLengthInMin;

                eicRtMzList.Add(eicEntry);
            }
            return eicRtMzList;
        }

        /// <summary>
        /// Per-fragment single-m/z entries with an RT window around the library RT. A non-positive
        /// RT yields an empty list. Symmetric mode passes a width of twice RtExpansionWidth, so a
        /// width of 0.3 becomes 0.6; asymmetric mode uses the low and high offsets. Any other mode
        /// leaves each entry's RT bounds at their defaults.
        /// </summary>
        private List<IEicRtMzRanges> CreateExtractionMZListWOMolecularInfo(
            List<FragIonProcessInfo> consolidatedfragIonList,
            double libTargetRT)
        {
            List<IEicRtMzRanges> eicRtMzList = new List<IEicRtMzRanges>();
            if (libTargetRT <= 0)
                return eicRtMzList; //need to have valid libTargetRT

            IRange rtRange = null;
            if (m_fbfp.RtExpansionMode == RtExpansionMode.Symmetric)
                rtRange = new CenterWidthRange(libTargetRT, 2 * m_fbfp.RtExpansionWidth);
            else if (m_fbfp.RtExpansionMode == RtExpansionMode.Asymmetric)
                rtRange = new AsymmetricRange(libTargetRT, m_fbfp.AsymRtLow, m_fbfp.AsymRtHigh);

            for (int j = 0; j < consolidatedfragIonList.Count; j++)
            {
                IEicRtMzRanges eicEntry = new EicRtMzRanges();
                eicEntry.MzList = new List<double>();
                eicEntry.MzList.Add(consolidatedfragIonList[j].mz);
                if (rtRange!=null)
                {
                    eicEntry.RtMin = rtRange.Start;
                    eicEntry.RtMax = rtRange.End;
                }
                eicRtMzList.Add(eicEntry);
            }
            return eicRtMzList;
        }

        /// <summary>
        /// The assigning counterpart of CreateExtractionMZListWOMolecularInfo, with one difference:
        /// a non-positive library RT leaves the existing EicRtMzList untouched rather than emptying
        /// it.
        /// </summary>
        private void UpdateFragEicParamWOMolecularInfo(
            ref IBDAMultiEicParameters multiEicParms, List<FragIonProcessInfo> consolidatedfragIonList, double libTargetRT)
        {
            //if no valid libTargetRT, do not change the default MZ multiEicParms value  (0 to 20 min) from CreateFindCpd
            if (libTargetRT <= 0)
                return;

            List<IEicRtMzRanges> eicRtMzList = new List<IEicRtMzRanges>();
            IRange rtRange = null;
            if (m_fbfp.RtExpansionMode == RtExpansionMode.Symmetric)
                rtRange = new CenterWidthRange(libTargetRT, 2 * m_fbfp.RtExpansionWidth);
            else if (m_fbfp.RtExpansionMode == RtExpansionMode.Asymmetric)
                rtRange = new AsymmetricRange(libTargetRT, m_fbfp.AsymRtLow, m_fbfp.AsymRtHigh);

            //reset RT range in this case
            for (int j = 0; j < consolidatedfragIonList.Count; j++)
            {
                IEicRtMzRanges eicEntry = new EicRtMzRanges();
                eicEntry.MzList = new List<double>();
                eicEntry.MzList.Add(consolidatedfragIonList[j].mz);

                //set the RT range of EIC extraction for SIC
                //using centerRT as (rtMin+rtMax)/2 and 
                //width rt = rtMax-rtMin;
                if (rtRange != null)
                {
                    eicEntry.RtMin = rtRange.Start;
                    eicEntry.RtMax = rtRange.End;
                }
                eicRtMzList.Add(eicEntry);
            }
            multiEicParms.EicRtMzList = eicRtMzList;
        }
        private void ConvertCpdStartEndTimeTOStdNonDelayed(ICompound cpd, out double cpdStart, out double cpdEnd)
        {
            // A bound the compound lacks enters as 0 and is still passed through the delay and
            // unit conversions.
            cpdStart = cpd.HasValue(ResultAttribute.MsDatapointBottom) ? cpd.StartTime : 0;
            cpdEnd = cpd.HasValue(ResultAttribute.MsDatapointTop) ? cpd.EndTime : 0;

            //note, need to convert to standard non-delay values
            cpdStart = DelayCalculator.Adjust(m_originalMsDelayTime, 0, m_originalRtDataUnit, cpdStart);
            cpdStart = m_unitConverter.Interpolate(m_originalRtDataUnit, DataUnit.Min, cpdStart);

            cpdEnd = DelayCalculator.Adjust(m_originalMsDelayTime, 0, m_originalRtDataUnit, cpdEnd);
            cpdEnd = m_unitConverter.Interpolate(m_originalRtDataUnit, DataUnit.Min, cpdEnd);
        }
        private void UpdateEicParamWithCommonInfo(ref IBDAMultiEicParameters multiEicParms,
            IonPolarity ionPolarity)
        {
            // data from 6210/6224 give allIons data with same CE or FV in HighE channel
            //Make sure we remove the CE or FV so EIC extraction will not be limited on these two.
            multiEicParms.ChromFilter.CollisionEnergy = null;
            multiEicParms.ChromFilter.FragmentorVoltage = null;
            if (m_fbfp.bAllIonsData)
            {
                //6530, need CE
                if (m_fbfp.DevType == DeviceType.QTOF &&
                    m_fbfp.High_CEs != null && m_fbfp.High_CEs.Length > 0)
                {
                    IRange ceRange = new MinMaxRange(m_fbfp.High_CEs[0], m_fbfp.High_CEs[m_fbfp.High_CEs.Length - 1]);
                    multiEicParms.ChromFilter.CollisionEnergy = ceRange as IRange;
                }
                else
                {
                    IRange fvRange = new MinMaxRange(m_fbfp.High_FVs[0], m_fbfp.High_FVs[m_fbfp.High_FVs.Length - 1]);
                    multiEicParms.ChromFilter.FragmentorVoltage = fvRange as IRange;
                }
            }

            multiEicParms.ChromFilter.ChromatogramSubType = ChromSubType.EIC;
            multiEicParms.ChromFilter.IonPolarityFilter = ionPolarity;
        }
        /// <summary>
        /// Sorts the caller's list in place, then uses its smallest and largest values as the CE
        /// range. The list must hold at least one value.
        /// </summary>
        private static void SetCERange(IBDAMultiEicParameters multiEicParms, List<double> ceList)
        {
            ceList.Sort();
            double minCE = ceList[0];
            double maxCE = ceList[ceList.Count - 1];
            multiEicParms.ChromFilter.CollisionEnergy = new MinMaxRange(minCE, maxCE) as IRange;
        }
        /// <summary>
        /// Get the ion m/z for the given target formula
        /// </summary>
        /// <param name="targetFormula"></param>
        /// <returns></returns>
        private double GetIonMZForGCEIData(string targetFormula)
        {
            double ionMZFirst = 0;

            // Returns the lowest-isotope m/z of the formula as the single species built here,
            // regardless of the compound's polarity.
            ISpeciesDefinition species = new SpeciesDefinition(1, -1, 0, null, false);//assume positve M+., Q = 1, m = -1, n = 0

            ionMZFirst = MSCalculator.CalculateLowestIsotopeMZ(targetFormula, species);

            return ionMZFirst;
        }
        /// <summary>
        /// Strips one pair of angle brackets only when the formula both starts with "&lt;" and ends
        /// with "&gt;". For example, "&lt;C6H12O6&gt;" becomes "C6H12O6", "&lt;C6" is unchanged,
        /// and "&lt;&gt;" becomes empty. Null or whitespace input is returned as it is.
        /// </summary>
        private string CleanFormula(string formula)
        {
            // removing "<" and ">" around formula if there are any. 
            if (string.IsNullOrWhiteSpace(formula))
                return formula;
            string cleanedFormula = formula;
            if (cleanedFormula[0] == '<' && cleanedFormula[cleanedFormula.Length - 1] == '>')
            {
                cleanedFormula = cleanedFormula.Substring(1, cleanedFormula.Length - 2);
            }
            return cleanedFormula;
        }

        private List<double> GetExpectFragIonFromHighEnergySpectrum(ICompound cpd,
           string targetFormula,
           out IMassSpectrum heSpectrum)
        {
            // The output spectrum is set before anything else. FindAllFragIonsFromMassSpectrum
            // then annotates its peaks against the target formula, and those annotations are what
            // the loop below reads.
            heSpectrum = ExtractMSSpectrumForHEnergy(cpd);
            //can take time -- use FindFragsUsingSubstructForMS in alternative to test.
            FormulaCalculator formulaCalculator = new FormulaCalculator();
            formulaCalculator.FindAllFragIonsFromMassSpectrum(heSpectrum,
              m_fbfp.PSetFormulaCalculator,
              CleanFormula(targetFormula), m_fbfp.PsetIdScoring,
              m_fbfp.MsMsPfParameters.TOFParameters,
              m_fbfp.MsMsPfParameters.ChargeStateParameters,
              m_fbfp.PSetFragAnnotationPeakFilter);

            IPeakList peakList = heSpectrum.PeakList;

            List<double> allMassesObserved = new List<double>();
            List<float> allAbundances = new List<float>();
            for (int i = 0; i < peakList.Count; i++)
            {
                IMsPeak peak = peakList[i] as IMsPeak;
                // Keeps only peaks annotated as significant observed ions that carry no adduct
                // annotation, together with their heights.
                if (peak.HasValue(ResultAttribute.ObservedIonType) &&
                    peak.ObservedIonType == ObservedIonType.SignificantObserved)
                {
                    if (!peak.HasValue(ResultAttribute.AdductIon))
                    {
                        allMassesObserved.Add(peak.CenterX);
                        allAbundances.Add((float)peak.Height);
                    }
                }
            }

            List<double> significantIonsList = new List<double>();
            // The compound's significant ion m/z is passed to FindNMostAbundantIons in the list
            // position where the library path passes precursor ions.
            if (cpd.HasValue(ResultAttribute.BasePeakMz))
            {
                significantIonsList.Add(cpd.SignificantIonMz);
            }
            //first worry about EI here. Can only be done on CysMs at the moment
            double ionMZFirst = GetIonMZForGCEIData(targetFormula);

            List<double> commonIonsList = new List<double>();
            //Since we are only looking with the compound(do not need to extract a TIC)
            if (cpd.HasValue(ResultAttribute.Abundance))
            {
                //should ideally decide based on whether TIC is there.
                commonIonsList = FindNMostAbundantIons(
                                                allMassesObserved.ToArray(), allAbundances.ToArray(),
                                                significantIonsList,
                                                cpd.IonPolarity, ionMZFirst, false);
            }
            return commonIonsList;
        }

        private IMassSpectrum ExtractMSSpectrumForHEnergy(ICompound cpd)
        {
            double cpdStart, cpdEnd;
            ConvertCpdStartEndTimeTOStdNonDelayed(cpd, out cpdStart, out cpdEnd);

            // Reads the high-energy spectrum over the compound's window, converted to standard
            // non-delayed minutes. For all-ions data the filter is limited to the first-to-last CE
            // range (QTOF with multiple CEs) or to the FV range. With no CEs the CE filter is set
            // to null, and with no FV list the FV filter is left as built.
            IBDASpecFilter allIonHighESpecFilter = FindCpdsUtilities.CreateSpecFilterForAllIonHighESpectrum(cpd, cpdStart, cpdEnd, m_fbfp.MsStorageType);

            if (m_fbfp.bAllIonsData)
            {
                if (m_fbfp.bMultipleCEs && m_fbfp.DevType == DeviceType.QTOF)
                {
                    MinMaxRange ceRange = null;
                    int totalCES = m_fbfp.High_CEs.Length;
                    if (totalCES == 1)
                        ceRange = new MinMaxRange(m_fbfp.High_CEs[0], m_fbfp.High_CEs[0]);
                    else if (totalCES > 1)
                        ceRange = new MinMaxRange(m_fbfp.High_CEs[0], m_fbfp.High_CEs[totalCES - 1]);

                    allIonHighESpecFilter.CollisionEnergy = ceRange as IRange;
                }
                else
                {
                    MinMaxRange fvRange = null;
                    if (m_fbfp.High_FVs != null)
                    {
                        int totalFVs = m_fbfp.High_FVs.Length;
                        if (totalFVs == 1)
                            fvRange = new MinMaxRange(m_fbfp.High_FVs[0], m_fbfp.High_FVs[0]);
                        else if (totalFVs > 1)
                            fvRange = new MinMaxRange(m_fbfp.High_FVs[0], m_fbfp.High_FVs[totalFVs - 1]);

                        allIonHighESpecFilter.FragmentorVoltage = fvRange as IRange;
                    }
                }
            }
            IBDADataAccess bdaGateway = m_fbfp.DataAccess.BaseDataAccess;
            IBDASpecData[] bdaSpecs = bdaGateway.ReadSpectrum(allIonHighESpecFilter);
            // Exactly one spectrum must match the filter; zero or several throw an
            // ApplicationException, which ends processing of this compound's fragments.
            if (bdaSpecs.Length == 0)
                throw (new ApplicationException("Zero spectra found for the AllIons high energy channel"));
            if (bdaSpecs.Length > 1)
                throw (new ApplicationException("multiple spectra found for the AllIons high energy channel"));

            // The spectrum is converted to application units and delay before peak finding, so its
            // peaks are in the same units as the rest of the application.
            IMassSpectrum massSpec = ((IBDAConversion)m_fbfp.DataAccess).FromBdaSpecData(bdaSpecs[0]) as IMassSpectrum;
            //Convert y unit to counts , x unit to application unit and delay
            ConvertAllIonsFXDataToAppUnitsDelayTime(massSpec);

            IPeakList peakList = FindPeakForHighESpectrum(massSpec);

            massSpec.PeakList = peakList;
            AddProcessingHistoryToHighESpectrum(massSpec);
            return massSpec;
        }

        /// <summary>
        /// Picks peaks with the TOF, peak-filter and charge-state settings of the MS/MS parameters.
        /// The list starts as null and is whatever FindPeaks fills in through its ref argument.
        /// </summary>
        private IPeakList FindPeakForHighESpectrum(IMassSpectrum coreSpecOfHEnergy)
        {
            FindPeaksMS findPeaksMSer = new FindPeaksMS();

            FindPeaksMSParameters fPkMSPar = new FindPeaksMSParameters();
            fPkMSPar.TOFParameters = m_fbfp.MsMsPfParameters.TOFParameters;
            fPkMSPar.PeakFilterParameters = m_fbfp.MsMsPfParameters.PeakFilterParameters;
            fPkMSPar.ChargeStateParameters = m_fbfp.MsMsPfParameters.ChargeStateParameters;

            IPeakList peakList = null;
            IFindPeaks coreFindPkMS = findPeaksMSer as IFindPeaks;
            coreFindPkMS.FindPeaks(coreSpecOfHEnergy as IFXData, fPkMSPar, ref peakList);
            return peakList;
        }
        /// <summary>
        /// Rebuilds fragment chromatograms from the data saved by SaveFragEICExtractionInfo,
        /// without reading raw data. The result is empty when the compound has no fragment details
        /// or no master x array.
        /// </summary>
        private IMSChromatogram[] ReextractFragChromAtograms(ICompound cpd, IDataAccess dataAccess)
        {
            List<IMSChromatogram> msChroms = new List<IMSChromatogram>();
            CpdDetailsFindByFormula cpdDetails = cpd.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;

            ICpdFragmentDetails cpdFragDetails = cpdDetails.CpdFragDetails;

            if (cpdFragDetails == null || cpdFragDetails.XArrayMaster == null)
                return msChroms.ToArray();

            int totalDataPoints = cpdFragDetails.XArrayMaster.Length;
            for (int fIndex = 0; fIndex < cpdFragDetails.FragIonProcessInfo.Length; fIndex++)
            {
                //if it is already saved, no need to do the search
                FragIonProcessInfo fragProcessInfo = cpdFragDetails.FragIonProcessInfo[fIndex];
                // Skips only fragments that are unconfirmed and whose notes mark them as manually
                // disqualified; every other fragment is rebuilt.
                if(!(fragProcessInfo.ionConfirmed || !fragProcessInfo.notes.Contains(s_ManualDisQualified)))
                    continue;
                // Each chromatogram gets its own copy of the master x array and clones of the
                // saved filter and scan record info. The saved peak list is attached directly.
                double[] xArray = new double[totalDataPoints];
                Array.Copy(cpdFragDetails.XArrayMaster, xArray, totalDataPoints);

                IBDAChromData iBdaChromData = BDAChromData.CreateBDAChromData(
                  xArray, fragProcessInfo.abundanceList,
                  fragProcessInfo.chromFilter.Clone() as BDAChromFilter,
                  fragProcessInfo.msOverallScanRecordInfo.Clone());

                IMSChromatogram msChrom = ((IBDAConversion)dataAccess).FromBdaChromData(iBdaChromData) as IMSChromatogram;
                msChrom.PeakList = cpdFragDetails.FragIonProcessInfo[fIndex].chromPkList;

                msChroms.Add(msChrom);
            }
            return msChroms.ToArray();
        }
        /// <summary>
        /// Check if we need to filter out library spectra with respect to HE CE, do we have MSD data only
        /// </summary>
        /// <returns></returns>
        private bool NeedToFilterLibSpectraWithCE()
        {
            // True only for QTOF data with at least one high-energy CE;
            // GetExpectedFragIonsForHitFromLibrary then keeps library spectra whose CEs closely
            // match.
            bool needFilter = false;

            if (m_fbfp.DevType == DeviceType.QTOF && m_fbfp.High_CEs != null && m_fbfp.High_CEs.Length > 0)
                needFilter = true;
            return needFilter;
        }
    }
    #endregion
}
