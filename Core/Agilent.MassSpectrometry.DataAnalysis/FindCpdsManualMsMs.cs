/*
 * Finds compounds in MS/MS data by extracting a chromatogram for each precursor m/z that the
 * file's MS/MS scan types list, integrating it, and turning each surviving peak into a compound
 * with an optional chromatogram, product-ion spectra and MS spectrum. FindCompounds runs a fixed
 * pipeline over one shared list of CpdInfo records: m/z clustering, collision-energy discovery,
 * chromatogram extraction, integration, trimming by height, scan-header lookup, compound creation
 * and then spectrum extraction. Each stage either replaces the list or adds to its records.
 * GetCpdDataObjects rebuilds one CpdInfo from a stored compound and reruns the same helpers to
 * return that compound's data on demand. Settings, the cancel indicator and the progress
 * percentage live in instance fields, so calls on one instance share them. A nested class handles
 * a separate library mode, which per collision energy compares the spectrum inside the main TIC
 * region with the signal outside it.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Using
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Diagnostics;
    #endregion Using

    //////////////////////////////////////////////////////////////////////////////////
    // FindCpdsManualMsMs: Pull out all chromatograms of interest.                  //
    /////////////////////////////////////////////////////////////////////////////////
    public partial class FindCpdsManualMsMs : IFindCompounds, IInterruptAlgorithm
    {
        //-------------------------------------------------------------------------//
        // FindCpdsManualMsMs: Constructor.                                        //
        //-------------------------------------------------------------------------//
        public FindCpdsManualMsMs()
        {}

        //
        // progress strings
        const string STR_START = "Finding MS/MS ions of interest";
        /// <summary>
        /// The {0}/{1} messages receive the zero-based index of the current item and the item
        /// count, so the last message of a stage shows one less than the total, e.g. "Extracting
        /// chromatogram 39/40".
        /// </summary>
        const string STR_CGRAM = "Extracting chromatogram {0}/{1}";
        const string STR_INTEGRATE = "Integrating chromatogram {0}/{1}";
        const string STR_CPDS = "Initializing compounds {0}/{1}";
        const string STR_MS_SPECTRA = "Extracting MS spectrum {0}/{1}";
        const string STR_MSMS_SPECTRA = "Extracting MS/MS spectrum {0}/{1}";
        const string STR_DONE = "Found {0} compounds";

        //
        // Percentage of total progress completed at the end of each stage.
        // The pieces of progress must all add to 100...
        //
        const double m_pc_ExamineData      =  5.0;
        /// <summary>
        /// The stage weights add up as 5 + 30 + 15 + 10 + 20 + 20 = 100. A stage reports the
        /// weights of all earlier stages plus its own fraction of its weight; e.g. chromatogram 10
        /// of 40 reports 5 + 0.25 × 30 = 12.5, which the +0.5 rounding turns into 13.
        /// </summary>
        const double m_pc_ExtractCgrams    = 30.0;
        const double m_pc_IntegrateCgrams  = 15.0;
        const double m_pc_AssembleCompounds = 10.0;
        const double m_pc_ExtractMsMsSpectra = 20.0;
        const double m_pc_ExtractMsSpectra = 20.0;

        /// <summary>
        /// Static, so every instance shares it; each read of PartialAlgorithmInfo or
        /// PartialAlgorithmInfoAvgCE overwrites it with a new object, and it holds whichever was
        /// read last.
        /// </summary>
        static private IAlgorithmInfo m_algoInfo;
        /// <summary>
        /// Polled between items in every long loop. FindCompounds and most helpers read it without
        /// a null check, so a caller must assign CancelIndicator before FindCompounds;
        /// GetCpdDataObjects makes its own.
        /// </summary>
        CancelIndicator m_cancelIndicator;
        /// <summary>
        /// Percentage of the whole search, recomputed from the stage constants at every step rather
        /// than accumulated, so it cannot drift.
        /// </summary>
        double          m_pctComplete;

        /// <summary>
        /// When set, every result's FX list is made by this factory; when null a plain CoreList is
        /// used instead. The library branch receives the same reference.
        /// </summary>
        private ICreateFXDataList m_fxDataCoreListCreator = null;
        ICreateFXDataList IFindCompounds.FXDataCoreListCreator
        {
            get { return m_fxDataCoreListCreator;  }
            set { m_fxDataCoreListCreator = value; }
        }

        /// <summary>
        /// Chromatogram window in minutes at zero delay: the span of the allowed integration ranges
        /// widened by one minute on each side, or 0 and 0 to mean the whole run. Copied into each
        /// new candidate by GetInitialCpdInfo, so it must be set before that call.
        /// </summary>
        private double m_minChromRtInMinutes = 0.0;
        private double m_maxChromRtInMinutes = 0.0;
        private IPSetPeakSpectrumExtraction m_pSetAPSE;
        private bool m_extractMsMsTic       = false;
        private bool m_extractMsMsSpectrum  = false;
        private bool m_extractMsSpectrum    = false;
        private bool m_extractMsMSSpectrumPerCE = false;
        /// <summary>
        /// Peaks wider than this many minutes are dropped during integration; reset to 0.25 before
        /// each search and replaced by the parameter set's value when one is given.
        /// </summary>
        private double m_maxWidthInMinutes   = 0.25;
        /// <summary>
        /// Zero means no limit; a positive value keeps only that many of the tallest peaks as
        /// compounds.
        /// </summary>
        private long   m_maxCompounds = 0;

        //
        // Documentation is in IFindCompounds.
        //
        IFindCpdResults IFindCompounds.FindCompounds(IFindCompoundsParameters parameters)
        {
            // Returned at every cancellation point, carrying whatever results were added before
            // the stop.
            IFindCpdResults returnResults = new FindCpdResults();
            //
            // Get the chromatogram parameters.
            //
            FindCpdsManualMsMsParameters localParams = parameters as FindCpdsManualMsMsParameters;
            if ( localParams == null )
            {
                throw (new System.ArgumentException("Required FindCpdsManualMsMsParameters"));
            }

            //
            // Get the DataAccess object out and do nothing if it's not available.
            //
            IDataAccess dataAccess = localParams.DataAccess;
            if ( dataAccess == null )
            {
                throw (new System.ArgumentException("No DataAccess was specified"));
            }

            //
            // Need MS/MS.
            //
            IBDAFileInformation fileInfo = dataAccess.FileInformation;
            // Only the presence of MS data is checked here; a file without MS/MS scan types is
            // rejected later, when GetMsMsScanTypes finds none.
            if ( !( fileInfo.IsMSDataPresent() ))
            {
                throw (new System.ArgumentException("No Ms/Ms or Ms data present, Manual MS/MS can not proceed"));
            }

            //
            // Retrieve time segments to verify that the acq file provides valid MS/MS time segment information.
            //
            // It's no longer an error to have no time segments. This indicates Very Simple Run, so no 'valid' time segments are available.
            //
            dataAccess.GetTimeSegmentRanges();

            //
            // Get the peakfinder.
            //
            IFindPeaks findPeaksAlgorithm = localParams.IntegratorAlgorithm;
            if (findPeaksAlgorithm == null)
            {
                throw new System.ArgumentNullException ("no Peakfinder found");
            }

            //
            // Check ...
            //
            if ( localParams.MsMsPeakSpectrumExtractPSet == null )
            {
                throw (new System.ArgumentNullException("No PSetPeakSpectrumExtraction"));
            }

            // Determine whether we are extracting a library or not
            if(localParams.FindCpdsPSet != null && localParams.FindCpdsPSet.GenerateLibrarySpectra)
            {
                // Library mode bypasses the whole compound search and returns a single result
                // whose FX list holds one cleaned spectrum per non-zero collision energy in the
                // file. The nested class's static constructor runs on first use here and fails if
                // its mapping file is absent.
                LibSpectraProcessing processLibSpectra = new LibSpectraProcessing();
                ICpdResult libCpdResult = new CpdResult();
                processLibSpectra.ProcessSpectrum(dataAccess, libCpdResult, m_fxDataCoreListCreator);
                returnResults.CpdResultList = new CoreList<ICpdResult>();
                returnResults.CpdResultList.Add(libCpdResult);
                return returnResults;
            }

            // local variables
            m_pSetAPSE = localParams.MsMsPeakSpectrumExtractPSet.Clone();
            // The spectrum-extraction set was cloned just above so every candidate and compound
            // detail made below refers to this search's copy. These flags and limits are reset
            // before the optional parameter set is read, so values from an earlier call on the
            // same instance do not carry over; without a FindCpdsPSet no chromatogram or spectra
            // are attached to the results.
            m_extractMsMsSpectrum   = false;
            m_extractMsMsTic        = false;
            m_extractMsSpectrum     = false;
            m_maxWidthInMinutes     = 0.25; // Default
            m_maxCompounds          = 0;

            if ( localParams.FindCpdsPSet != null )
            {
                IPSetFindCpdsTargetedMsMs localFindCpdsPset = localParams.FindCpdsPSet;
                m_extractMsMsSpectrum   = localFindCpdsPset.ExtractMsMsSpectrum;
                // MS spectra are read from MS-level scans, so they are requested only when the
                // file also holds plain MS scans.
                m_extractMsSpectrum     = localFindCpdsPset.ExtractMsSpectrum && FileHasMsData(dataAccess);
                m_extractMsMsTic        = localFindCpdsPset.ExtractMsMsChromatogram;
                m_maxWidthInMinutes     = localFindCpdsPset.MaximumChromPeakWidth;
                m_extractMsMSSpectrumPerCE = localFindCpdsPset.ExtractMsMsSpectrumPerCE;
                if (localFindCpdsPset.LimitCompounds)
                {
                    // MaxCompounds applies only while LimitCompounds is set; otherwise
                    // m_maxCompounds stays 0, which means no limit.
                    m_maxCompounds          = localFindCpdsPset.MaxCompounds;
                }
            }

            IFindPeaksParameters iFindPksParams = localParams.IntegratorParameters;

            if (iFindPksParams == null)
            {
                throw new System.ArgumentNullException ("No integrator parameters");
            }

            DataUnit xDataUnitType = dataAccess.DataUnit.ChromXValueUnitType;
            double deviceDelayTime = 0.0;
            // A file that reports no device delay is treated as having zero delay, which skips
            // every delay adjustment further on.
            if ( !dataAccess.GetMsDeviceDelayTime(out deviceDelayTime) )
            {
                deviceDelayTime = 0.0;
            }

            IUnitsConverter dataUnitConverter = dataAccess.AcquisitionMetaData;
            // The converter is altered for the device delay for the length of the search; the
            // finally block restores it with the returned shift on every exit, including early
            // returns on cancellation and thrown exceptions.
            double shift = FXDataBase.UnitConverterDelayChange(ref dataUnitConverter, deviceDelayTime);
            try
            {
                //
                // Set some RANGE parameters.
                //
                bool limitedTimeRange = false;

                double minRTInMinutes = 0.0;
                double maxRTInMinutes = 0.0;
                List<double> startAllowedRangesInMinutes = new List<double>();
                List<double> endAllowedRangesInMinutes = new List<double>();

                // Time ranges come from the integrator parameters; when present, enabled and
                // non-empty they limit both the chromatogram window and which peaks are kept.
                // Otherwise the range unit defaults to minutes and no limit applies.
                IPSetRangeCollection rangeCollectionPSet = iFindPksParams.ParameterSetByType(typeof(PSetTimeRangeCollection)) as IPSetRangeCollection;
                DataUnit rcUnitType = (rangeCollectionPSet != null) ? rangeCollectionPSet.Ranges.DataUnit : DataUnit.Minutes;

                RangeCollection masterRangeList;
                if ( rangeCollectionPSet != null && rangeCollectionPSet.UseRanges && rangeCollectionPSet.Ranges.Count > 0 )
                {
                    // The ranges are cloned before conversion so the caller's own collection is
                    // neither rewritten into minutes nor shifted by the delay.
                    masterRangeList = rangeCollectionPSet.Ranges.Clone();
                    if ( masterRangeList.DataUnit != DataUnit.Minutes )
                    {
                        dataUnitConverter.Convert(masterRangeList.DataUnit, DataUnit.Minutes, masterRangeList);
                    }

                    if (deviceDelayTime != 0.0)
                    {
                        // Uses the same delay adjustment, with the same argument order, as
                        // IntegrateChromatograms applies to peak apex times, so the ranges and
                        // apexes compare directly.
                        DelayCalculator.Adjust(deviceDelayTime, 0.0, DataUnit.Minutes, masterRangeList);
                    }
                    // Initialize Min and Max to first range available.
                    for (int i = 0; i < masterRangeList.Count; i++)
                    {
                        IRange ri = masterRangeList[i];
                        double start = Math.Min(ri.Start, ri.End);
                        double end = Math.Max(ri.Start, ri.End);
                        // Zero-length ranges are ignored, and reversed ones are put in order by
                        // Min and Max. The first valid range seeds the span and later ones widen
                        // it; e.g. ranges 6–8 and 2–4 give a span of 2 to 8 minutes, while both
                        // ranges are also kept separately for the per-peak check.
                        if (start != end)
                        {
                            startAllowedRangesInMinutes.Add(start);
                            endAllowedRangesInMinutes.Add(end);

                            if (!limitedTimeRange)
                            {
                                minRTInMinutes = start;
                                maxRTInMinutes = end;
                                limitedTimeRange = true;
                            }
                            else
                            {
                                if (start < minRTInMinutes)
                                {
                                    minRTInMinutes = start;
                                }
                                if (end > maxRTInMinutes)
                                {
                                    maxRTInMinutes = end;
                                }
                            }
                        }
                    }

                }
                m_minChromRtInMinutes = 0.0;
                m_maxChromRtInMinutes = 0.0;
                // Example: an allowed span of 2–8 minutes gives a chromatogram window of 1–9
                // minutes. When no range applied both ends stay 0, which ExtractChromatograms
                // reads as no time limit.
                if (minRTInMinutes != 0.0 || maxRTInMinutes != 0.0)
                {
                    m_minChromRtInMinutes = minRTInMinutes - 1.0;
                    m_maxChromRtInMinutes = maxRTInMinutes + 1.0;
                }

                m_pctComplete = 0.0;

                //
                // Check for Cancellation.
                //
                if ( m_cancelIndicator.Cancel )
                {
                    return returnResults;
                }
                NotifyAlgorithmProgress(ProgressStage.Algorithm, STR_START, 0);

                //
                // Get scan types available ...
                //
                IBDAMSScanFileInformation scanFileInfo = fileInfo.MSScanFileInformation;
                MSScanType typesPresent = scanFileInfo.ScanTypes;
                // Keeps each individual MS/MS scan type present in the file; every one supplies
                // its own list of candidate precursor m/z values.
                List<MSScanType> msMsScanTypes = GetMsMsScanTypes(typesPresent);
                if ( msMsScanTypes.Count == 0 )
                {
                    throw (new System.ArgumentNullException("No MS/MS scan types found"));
                }

                //
                // Create a compound list to keep track of compound information.
                //
                List<CpdInfo> masterCpds = GetInitialCpdInfo(scanFileInfo, msMsScanTypes);
                // One candidate per clustered precursor m/z, scan type and polarity; an empty list
                // is reported through ThrowUserMessage.
                if (masterCpds.Count == 0)
                {
                    FindCpdsUtilities.ThrowUserMessage(FindCpdsMessages.Msg_NoMzOfInterest, null);
                }

                // Records which fixed collision energies were acquired for each candidate; more
                // than one energy later makes chromatogram extraction read and average one
                // chromatogram per energy.
                UpdateCpdsWithPossibleCE(msMsScanTypes, masterCpds, dataAccess);

                m_pctComplete = m_pc_ExamineData;
                //
                // Set up the storagemstype used for each polarity..
                //
                DesiredMSStorageType targetStorageTypePos = DesiredMSStorageType.AnyType;
                DesiredMSStorageType targetStorageTypeNeg = DesiredMSStorageType.AnyType;
                // The storage type is looked up only while the cached value for that polarity is
                // still AnyType, so normally once per polarity, and then shared by every candidate
                // of that polarity. Any polarity other than Positive goes to the negative branch.
                bool showMessages = false;   // Every time we call this it writes a message if there are more than one storage types....

                IMSChromatogram outChromatogram;
                foreach( CpdInfo cpd in masterCpds )
                {
                    if ( cpd.IonPolarity == IonPolarity.Positive )
                    {
                        if ( targetStorageTypePos == DesiredMSStorageType.AnyType)
                        {
                            targetStorageTypePos = FindCpdsUtilities.GetStorageTypeToUse(dataAccess, IonPolarity.Positive, showMessages, MSLevel.MSMS, out outChromatogram);
                        }
                        cpd.DesiredMsStorageType = targetStorageTypePos;
                    }
                    else  // for the moment assume only two polarities
                    {
                        if ( targetStorageTypeNeg == DesiredMSStorageType.AnyType)
                        {
                            targetStorageTypeNeg = FindCpdsUtilities.GetStorageTypeToUse(dataAccess, IonPolarity.Negative, showMessages, MSLevel.MSMS, out outChromatogram);
                        }
                        cpd.DesiredMsStorageType = targetStorageTypeNeg;
                    }
                }

                //
                // Check for Cancellation.
                //
                if ( m_cancelIndicator.Cancel )
                {
                    return returnResults;
                }

                //
                // Read the chromatograms ...
                //
                if ( !ExtractChromatograms (ref masterCpds, dataUnitConverter, dataAccess) )
                {
                    // ExtractChromatograms and IntegrateChromatograms return false only on
                    // cancellation. Through ref they replace masterCpds: candidates whose
                    // chromatogram is empty or keeps no peak drop out, and a chromatogram with
                    // several peaks becomes one entry per peak.
                    return returnResults;
                }

                //
                // Integrate the chromatograms & update the cpd list...
                //
                if ( !IntegrateChromatograms(ref masterCpds, dataUnitConverter, dataAccess, findPeaksAlgorithm, iFindPksParams,
                                            limitedTimeRange, startAllowedRangesInMinutes, endAllowedRangesInMinutes) )
                {
                    return returnResults;
                }

                //
                // Loop through and generate the compound objects ...
                //
                StringBuilder buf;
                int currPct;
                // Extraction and integration are complete here: 5 + 30 + 15 = 50 percent.
                m_pctComplete = m_pc_ExamineData +  m_pc_ExtractCgrams +  m_pc_IntegrateCgrams;
                buf = new StringBuilder();
                buf.AppendFormat(STR_CPDS, 0, masterCpds.Count);
                NotifyAlgorithmProgress(ProgressStage.Preparation, buf.ToString(), (int)(m_pctComplete + 0.5));


                // Clean up the list if too large...
                if ( m_maxCompounds > 0 && masterCpds.Count > m_maxCompounds  )
                {
                    // Sort and reverse...
                       masterCpds.Sort ( new CpdInfoHeightComparer() );
                    // Each entry has exactly one peak, whose height is the sort key. Example with
                    // a limit of 3: heights 10, 50, 30, 20, 40 sort ascending, reverse to 50, 40,
                    // 30, 20, 10, and RemoveRange keeps 50, 40 and 30.
                    masterCpds.Reverse();

                    // Remove the bottom...
                    masterCpds.RemoveRange((int)m_maxCompounds, masterCpds.Count - (int)m_maxCompounds);

                }

                // Must run before CreateCompoundObjects, which copies the charge state, base peak
                // m/z and MS scan window found here into the compound and its details; it also
                // sets the window that ExtractMsSpectra reads.
                if (!ExtractSpectrumHeaderInformation(msMsScanTypes, masterCpds, dataAccess))
                {
                    return returnResults;
                }

                //
                // Create Compounds.
                //
                masterCpds.Sort ( new CpdInfoRTComparer() );
                // After the sort by apex time, compounds are numbered from FirstCompoundNumber
                // upward, e.g. starting at 1 the earliest peak is 1, the next 2, and so on.
                int free_cpd = localParams.FirstCompoundNumber;
                foreach ( CpdInfo cpd in masterCpds )
                {
                    cpd.CompoundNumber = free_cpd++;
                    if ( m_extractMsMsTic )
                    {
                        // Adds the new compound number to the chromatogram's processing history,
                        // so this has to follow the numbering step.
                        AddProcessingInfoToCgram (cpd);
                    }

                }

                CreateCompoundObjects ( masterCpds, localParams.AnalysisFileName, dataUnitConverter, dataAccess );

                //
                // Loop through and generate the CpdResult objects.
                //
                for ( int i= 0; i < masterCpds.Count; i++ )
                {

                    //
                    // Check for Cancellation.
                    //
                    if ( m_cancelIndicator.Cancel )
                    {
                        return returnResults;
                    }

                    //
                    // Update progress.
                    //
                    currPct = 0;
                    m_pctComplete = m_pc_ExamineData +  m_pc_ExtractCgrams +  m_pc_IntegrateCgrams +
                                              ((double)i/(double)masterCpds.Count)*m_pc_AssembleCompounds;
                    int newPct = (int)(m_pctComplete + 0.5);
                    if ( newPct > currPct )
                    {
                        buf = new StringBuilder();
                        buf.AppendFormat(STR_CPDS, i, masterCpds.Count);
                        currPct = newPct;
                        NotifyAlgorithmProgress(ProgressStage.Preparation, buf.ToString(), currPct);
                    }

                    //
                    // Pull out relevant database and create CpdResult object.
                    //
                    CpdInfo localCpdInfo = masterCpds[i];
                    // Result i is built from masterCpds[i]; both spectrum extractors below add to
                    // cpdResults[i] and rely on that alignment.
                    ICpdResult newRes  = new CpdResult();
                    newRes.Compound = localCpdInfo.Compound;
                    // Each result gets its own FX list, holding the chromatogram only when MS/MS
                    // chromatograms were requested; spectra are appended to it afterwards.
                    ICoreList<IFXData> fxDataList = null;
                    if (m_fxDataCoreListCreator != null)
                    {
                        fxDataList = m_fxDataCoreListCreator.CreateFXCoreList();
                    }
                    else
                    {
                        fxDataList = new CoreList<IFXData> ();
                    }
                    newRes.FxDataList = fxDataList;
                    if (m_extractMsMsTic)
                    {
                        fxDataList.Add(localCpdInfo.Chromatogram);
                    }

                    returnResults.CpdResultList.Add(newRes);
                }

                //
                // Extract MS/MS data ...
                //
                if ( m_extractMsMsSpectrum )
                {
                    // MS/MS spectra are added before MS spectra, so each result's FX list is
                    // ordered chromatogram, product-ion spectra, MS spectrum. A false return from
                    // either extractor means cancellation and ends the search with the results
                    // built so far.
                    if ( !ExtractMsMsSpectra(masterCpds, returnResults.CpdResultList, dataAccess, m_extractMsMSSpectrumPerCE) )
                    {
                        return returnResults;
                    }
                }

                //
                // Extract MS data ...
                //
                if ( m_extractMsSpectrum )
                {
                    if ( !ExtractMsSpectra(masterCpds, returnResults.CpdResultList, dataAccess) )
                    {
                        return returnResults;
                    }
                }

                //
                // Cleanup.
                //
                StringBuilder strBldr = new StringBuilder();
                // The closing message reports how many results were created.
                int len  = 0;
                if (returnResults.CpdResultList != null)
                {
                    len = returnResults.CpdResultList.Count;
                }
                strBldr.AppendFormat(STR_DONE, len);
                NotifyAlgorithmProgress(ProgressStage.Preparation, strBldr.ToString(), 100);
                return returnResults;
            }
            finally
            {
                // Undoes the delay change made to the converter before the try block.
                FXDataBase.UnitConverterDelayRestore(dataUnitConverter, shift);
            }
        }


        /// <summary>
        /// Returns one zero-width range per recorded collision energy, e.g. energies 10 and 20 give
        /// [10,10] and [20,20]; the list is empty for a null record or one without energies.
        /// </summary>
        private List<MinMaxRange> GetCeRanges(CpdInfo cpd)
        {
            List<MinMaxRange> lowHighCeValues = new List<MinMaxRange>();
            if (cpd != null && cpd.CeVoltages != null)
            {
                foreach(double ceVoltage in cpd.CeVoltages)
                {
                    // High and Low Ranges are the same
                    double lowCe = (double)ceVoltage;
                    lowHighCeValues.Add(new MinMaxRange(lowCe, lowCe));
                }
            }
            return lowHighCeValues;
        }
        //-------------------------------------------------------------------------//
        // GetCpdDataObjects: Return chromatogram data.
        //-------------------------------------------------------------------------//
        List<IFXData> IFindCompounds.GetCpdDataObjects(ICompound compound, ICpdDetails details,
                                        CpdDataObjectType type, IDataAccess dataAccess, IParameterSet resultOptions)
        {
            // Rebuilds the data of one compound found earlier, from its stored details, and
            // returns whichever of chromatogram, MS/MS spectra and MS spectrum the type flags
            // request.
            List<IFXData> ret = new List<IFXData>();

            double devDelay;
            if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
            {
                devDelay = 0.0;
            }
            DataUnit dataUnits = dataAccess.DataUnit.ChromXValueUnitType;
            IUnitsConverter dataUnitConverter = dataAccess.AcquisitionMetaData;
            double shift = FXDataBase.UnitConverterDelayChange(ref dataUnitConverter, devDelay);
            try
            {

                //
                // Check the arguments.
                //
                if ( compound == null || details == null )
                {
                    throw new System.ArgumentNullException ("Null ICompound or ICpdDetails in FindCpdsAutoMsMs");
                }
                if ( dataAccess == null )
                {
                    throw new System.ArgumentNullException ("Null IDataAccess in FindCpdsAutoMsMs");
                }

                //
                // Cast the CpdDetails into a local type for FindCpdsMsMsTargeted...
                //
                CpdDetailsTargetedMsMs localDetails = details as CpdDetailsTargetedMsMs;
                // Only details produced by this class are accepted: they must be
                // CpdDetailsTargetedMsMs and name this class as AlgorithmType.
                if ( details.AlgorithmType != typeof(FindCpdsManualMsMs) || localDetails == null )
                {
                    throw (new System.ArgumentException("Incorrect type of ICpdDetails for FindCpdsManualMsMs"));
                }


                // Get the IPSetFindCpdsTargetedMsMs from resultsoptions ...
                IPSetFindCpdsTargetedMsMs specProcessingPSet = resultOptions as IPSetFindCpdsTargetedMsMs;

                // The requested kinds are bit flags in type. The MS spectrum also needs plain MS
                // scans in the file, and any of three MS/MS flags asks for product-ion spectra.
                bool chromRequested     = (((int)type & (int)CpdDataObjectType.MsmsChromatogram)      > 0);
                bool samRequested     = (((int)type & (int)CpdDataObjectType.MsSpectrum)            > 0) &&
                                                                        FileHasMsData(dataAccess);

                bool msMsSpecRequested = (((int)type & (int)CpdDataObjectType.MsmsSpectrum)  > 0) ||
                                         (((int)type & (int)CpdDataObjectType.AverageMsmsSpectrumPerCE) > 0) ||
                                         (((int)type & (int)CpdDataObjectType.AllCeMsmsSpectrum) > 0);

                // Traced through the negation applied when perCe is passed below:
                // AllCeMsmsSpectrum gives perCe false, one spectrum averaged over all energies;
                // otherwise AverageMsmsSpectrumPerCE gives perCe true, one spectrum per energy;
                // plain MsmsSpectrum passes the ExtractMsMsSpectrumPerCE value of resultOptions.
                // resultOptions must be an IPSetFindCpdsTargetedMsMs, since it is read without a
                // check.
                bool extractMsMsSpecPerCePset = !specProcessingPSet.ExtractMsMsSpectrumPerCE;
                if( msMsSpecRequested )
                {
                    if( (((int)type & (int)CpdDataObjectType.AllCeMsmsSpectrum) > 0) )
                    {
                        extractMsMsSpecPerCePset = true;
                    }
                    else if( ((int)type & (int)CpdDataObjectType.AverageMsmsSpectrumPerCE) > 0 )
                    {
                        extractMsMsSpecPerCePset = false;
                    }
                }

                //
                // Copy relevant information to CpdInfo structure.
                //
                CpdInfo masterCpd = new CpdInfo(compound, localDetails);
                // The rebuilt CpdInfo always starts without a chromatogram, so the extraction
                // below runs whenever any data kind is requested. Its peak list is the stored one,
                // which integration saved in minutes after the delay adjustment.
                ICpdResult newRes  = new CpdResult();
                newRes.Compound = masterCpd.Compound;
                ICoreList<IFXData> fxDataList = null;
                if (m_fxDataCoreListCreator != null)
                {
                    fxDataList = m_fxDataCoreListCreator.CreateFXCoreList();
                }
                else
                {
                    fxDataList = new CoreList<IFXData>();
                }
                newRes.FxDataList = fxDataList;

                //
                // Relevant members from FindCpds for all operations by FindCpdsFindCpdsManualMsMs
                //
                ICoreList<ICpdResult> results = new CoreList<ICpdResult> ();
                // One-element lists let the batch helpers run unchanged; results[0] pairs with
                // masterCpds[0].
                results.Add(newRes);
                List<CpdInfo> masterCpds = new List<CpdInfo>();
                masterCpds.Add(masterCpd);
                List<MSScanType> msMsScanTypes = new List<MSScanType>();
                msMsScanTypes.Add(masterCpd.ScanType);

                UpdateCpdsWithPossibleCE(msMsScanTypes, masterCpds, dataAccess);

                // A fresh indicator that is never set, so every cancellation check in the helpers
                // passes during this call.
                m_cancelIndicator = new CancelIndicator();
                m_cancelIndicator.Cancel = false;


                //
                // Extract chromatogram if necessary, it's required for MS or MSMS extractions...
                //
                if ( chromRequested || ( (msMsSpecRequested || samRequested) && masterCpd.Chromatogram == null ) )
                {
                    if ( !ExtractChromatograms(ref masterCpds, dataUnitConverter, dataAccess) )
                    {
                        return ret;
                    }

                    //
                    // Integrate the chromatogram ...
                    //
                    masterCpd = masterCpds[0];
                    IMSChromatogram chrom = masterCpd.Chromatogram;
                    IPeakList pl = masterCpd.PeakList;
                    // The stored peak list is in minutes at zero delay, so a clone is converted
                    // back: AdjustDelayTime with the arguments in the opposite order to
                    // integration restores the delay, and ConvertUnits moves it to the data's x
                    // unit to match the freshly read chromatogram.
                    if (dataUnits != DataUnit.Minutes || devDelay != 0.0)
                    {
                        pl = pl.Clone();
                        if (devDelay != 0.0)
                        {
                            IAdjustDelayTime dela = pl as IAdjustDelayTime;
                            dela.AdjustDelayTime(0.0, devDelay);
                        }
                        if (dataUnits != DataUnit.Minutes)
                        {
                            IConvertibleValueContainer idc = pl as IConvertibleValueContainer;
                            idc.ConvertUnits(dataAccess.DataUnit, dataUnitConverter);
                        }
                        masterCpd.PeakList = pl;
                    }
                    // masterCpd.PeakList refers to the converted clone whenever a conversion took
                    // place, and the chromatogram now carries that same list.
                    chrom.PeakList = masterCpd.PeakList;
                    if ( chromRequested )
                    {
                        //
                        // Add chromatogram...
                        //
                        AddProcessingInfoToCgram (masterCpd);
                        results[0].FxDataList.Add(chrom);
                    }
                }

                //
                // Fill in MS/MS data ...
                //
                if ( msMsSpecRequested)
                {
                    // we indicate which CE range we want spectra for using MinMaxRanges in the CpdInfo obj
                   ExtractMsMsSpectra(masterCpds, results, dataAccess,!extractMsMsSpecPerCePset);
                }

                //
                // Extract an MS spectrum?
                //
                if ( samRequested )
                {
                    ExtractMsSpectra(masterCpds, results, dataAccess);
                }
                // The spectrum helpers' return values are not checked here. ret receives every FX
                // item in the order added: chromatogram, then MS/MS spectra, then the MS spectrum.
                foreach (IFXData fxd in results[0].FxDataList)
                {
                    ret.Add(fxd);
                }
                return ret;
            }
            finally
            {
                FXDataBase.UnitConverterDelayRestore(dataUnitConverter, shift);
            }
        }


        //
        // IInterruptAlgorithm implementation.
        //
        public CancelIndicator CancelIndicator
        {
            // Must be assigned before FindCompounds runs; GetCpdDataObjects replaces it with its
            // own.
            get{ return m_cancelIndicator; }
            set{ m_cancelIndicator = value; }
        }

        //-------------------------------------------------------------------------//
        // ProgressEvent: Notification of progress.                                //
        //-------------------------------------------------------------------------//
        public event ProgressEventHandler ProgressEvent;

        //-------------------------------------------------------------------------//
        // SetToAlgorithmDefaults: Initialize parameter sets to best defaults for  //
        //                         this algorithm                                  //
        //-------------------------------------------------------------------------//
        public static void SetToAlgorithmDefaults( IParameterSet pset )
        {
            // Each recognised parameter-set type gets this algorithm's defaults. The first two
            // branches return at once, while the PSetChromPeakFilter2 branch falls through to the
            // spectrum-extraction check before returning.
            PSetIntegratorSelection integratorSelectionPSet = pset as PSetIntegratorSelection;
            if (integratorSelectionPSet != null)
            {
                integratorSelectionPSet.UseRTEIntegrator = false;
                return;
            }

            PSetChromPeakFilter chromPeakFilterPSet = pset as PSetChromPeakFilter;
            if ( chromPeakFilterPSet != null )
            {
                chromPeakFilterPSet.PeakFilter = PeakFilterType.AreaPct |
                                                 PeakFilterType.MaximumPeakCount;
                chromPeakFilterPSet.PeakAreaPctThreshold = 5.0;
                chromPeakFilterPSet.MaximumPeakCount = 10;
                return;
            }

            PSetChromPeakFilter2 chromPeakFilter2PSet = pset as PSetChromPeakFilter2;
            if ( chromPeakFilter2PSet != null )
            {
                chromPeakFilter2PSet.PeakFilter = PeakFilterType.AreaPct |
                                                  PeakFilterType.Area |
                                                  PeakFilterType.MaximumPeakCount;

                // Takes the value of the assemble-compounds stage weight, so the area-percent
                // threshold becomes 10; the absolute area threshold is 2000 and at most 5 peaks
                // are kept.
                chromPeakFilter2PSet.PeakAreaPctThreshold = m_pc_AssembleCompounds;
                chromPeakFilter2PSet.PeakAreaAbsThreshold  = 2000.0;
                chromPeakFilter2PSet.MaximumPeakCount = 5;
            }

            PSetPeakSpectrumExtraction specDetails = pset as PSetPeakSpectrumExtraction;
            // Only raw peak-spectrum settings are changed; other spectrum types keep their values.
            if ( specDetails != null && specDetails.PeakSpectrumType == PeakSpectrumDataType.Raw )
            {
                specDetails.UseApexScan      = false;
                // Set from the same stage-weight constant, so the height threshold becomes 10.
                specDetails.PeakHeightThreshold = m_pc_AssembleCompounds;
                specDetails.UseTofSaturationFilter = true;
                specDetails.TofSaturationThreshold= 80.0;
                specDetails.UseTofSaturationMzRange = false;
                specDetails.MsMsBackgroundSource = BackgroundSourceType.None;

            }

            return;
        }

        //-------------------------------------------------------------------------//
        // IsAlgorithmApplicableForData: Check to see if the algorithm is          //
        //                               applicable.                               //
        //-------------------------------------------------------------------------//
        public static bool IsAlgorithmApplicableForData( IDataAccess dataFile )
        {
            // True only when the file has MS data and its scan-type flags include any type covered
            // by AllMSN.
            bool isAvailable = false;
            IBDAFileInformation fileInfo = dataFile.FileInformation;
            if ( fileInfo.IsMSDataPresent() )
            {

                IBDAMSScanFileInformation scanFileInfo = fileInfo.MSScanFileInformation;
                if( (scanFileInfo.ScanTypes & MSScanType.AllMSN) != 0 )
                {
                    return(true);
                }
            }

            return(isAvailable);
        }

        //-------------------------------------------------------------------------//
        // NotifyAlgorithmProgress: Notify algorithm clients of progress.          //
        //-------------------------------------------------------------------------//
        private void NotifyAlgorithmProgress( ProgressStage stage, string message,
                                              int intPctComplete  )
        {
            // Every progress report goes through here, with this instance as the sender.
            ProgressEventArgs pe = new ProgressEventArgs(stage, message, intPctComplete);
            EventHelper.FireEventSynchronously(ProgressEvent, new object[] { this, pe });
        } // end NotifyAlgorithmProgress

        //-------------------------------------------------------------------------//
        // GetInitialCmInfo: Determine candidate mzs.                              //
        //-------------------------------------------------------------------------//
        private List<CpdInfo> GetInitialCpdInfo( IBDAMSScanFileInformation scanFileInfo,
                                                 List<MSScanType>          msMsScanTypes  )
        {
            //
            // Build struct of peaks to examine...
            //
            List<CpdInfo> cpdList = new List<CpdInfo>();

            // setup the clustering parameters
            bool useAbsTolerance = true;
            // Precursor m/z values within one scan type are clustered. Qqq, Dq, ESTof and any
            // unlisted device type use a fixed tolerance of 0.4; Tof and QTof use a relative one,
            // recomputed for each cluster from its first m/z.
            double tolerance = 0.0;
            double atMz = 10000.0;
            switch (scanFileInfo.DeviceType)
            {
                case DeviceType.Qqq:
                case DeviceType.Dq:
                case DeviceType.ESTof:
                    useAbsTolerance = true;
                    tolerance = 0.4;
                    break;
                case DeviceType.Tof:
                case DeviceType.QTof:
                    useAbsTolerance = false;
                    atMz = 10000.0;
                    break;
                default:
                    useAbsTolerance = true;
                    tolerance = 0.4;
                    break;
            }

            for( int i = 0; i < msMsScanTypes.Count; i++ )
            {
                MSScanType curType = msMsScanTypes[i];
                IBDAMSScanTypeInformation localScanTypeInfo = scanFileInfo.GetMSScanTypeInformation(curType);
                double[] localMzArr = localScanTypeInfo.MzOfInterest;
                // A scan type listing no m/z of interest adds no candidates.
                if( localMzArr.Length > 0) //if scan type has masses add to lis
                {
                    // Sorting makes every cluster a run of neighbours, so one forward pass finds
                    // them all.
                    Array.Sort(localMzArr);
                    // Cluster the values
                    int start = 0;
                    int end;
                    int total = localMzArr.Length;
                    for(; start < total; start = end + 1)
                    {
                        // initialize
                        int k = start;
                        end = k;
                        double mzSum = localMzArr[k];
                        double mzMax = mzSum;
                        // tolerance setup
                        if (!useAbsTolerance)
                        {
                            // The relative tolerance is half of m/z divided by 10000; e.g. m/z 500
                            // gives 0.025, so the cluster reaches up to 500.025 and the
                            // candidate's window width is 0.05.
                            tolerance = (mzSum / atMz) / 2.0;
                        }
                        // accumulate a group
                        for(k = start + 1; k < total; k++)
                        {
                            double mz_curr = localMzArr[k];
                            // Members are compared with the cluster's first value, since mzMax is
                            // never raised. Example with 0.4: sorted 100.0, 100.3, 100.5, 200.0
                            // give clusters {100.0, 100.3}, {100.5} and {200.0}, because 100.5
                            // exceeds 100.0 + 0.4.
                            if(mz_curr <= (mzMax + tolerance) )
                            {   // must be additioinal cluser member
                                mzSum += mz_curr;
                                end = k;
                            }
                            else
                            {   // end of cluster if tolerance has exceeded
                                break;
                            }
                        }

                        // The mean of the members becomes the candidate m/z, e.g. (100.0 + 100.3)
                        // / 2 = 100.15, and the window width passed below is twice the tolerance,
                        // 0.8.
                        double mzOfInterest = mzSum / (double)(end-start + 1);


                        IonPolarity polarity = localScanTypeInfo.IonPolarities;
                        // A scan type acquired in Either polarity yields two candidates, one per
                        // polarity, with the same m/z and window.
                        if( ((polarity == IonPolarity.Positive) || polarity == IonPolarity.Either ) )
                        {
                            CpdInfo cpdPos = new CpdInfo(curType, IonPolarity.Positive, mzOfInterest, tolerance*2.0, m_pSetAPSE);
                            cpdPos.MinRtInMinutes = m_minChromRtInMinutes;
                            cpdPos.MaxRtInMinutes = m_maxChromRtInMinutes;
                            cpdList.Add(cpdPos);
                        }

                        if( ( ( polarity == IonPolarity.Negative ) || polarity  == IonPolarity.Either ) )
                        {
                            CpdInfo cpdNeg = new CpdInfo(curType, IonPolarity.Negative, mzOfInterest, tolerance*2.0, m_pSetAPSE);
                            cpdNeg.MinRtInMinutes = m_minChromRtInMinutes;
                            cpdNeg.MaxRtInMinutes = m_maxChromRtInMinutes;
                            cpdList.Add(cpdNeg);
                        }
                    } // clustering
                }
            }

            return(cpdList);
        } // end GetInitialCpdInfo

        /// <summary>
        /// For each scan type, reads the MS/MS scan records matching each of its candidates'
        /// polarity and m/z window and records the distinct fixed collision energies; records with
        /// dynamic energy are skipped. The return value is always true.
        /// </summary>
        private bool UpdateCpdsWithPossibleCE(List<MSScanType> scanTypes, List<CpdInfo> cpds, IDataAccess dataAccess)
        {

            // One range object is reused for every candidate; its centre and width are changed
            // before each Select, which receives it through rangeFilter.
            CenterWidthRange mzFilter = new CenterWidthRange();
            IRange[] rangeFilter = new IRange[]{mzFilter};

            foreach (MSScanType msScanType in scanTypes)
            {
                IBdaMsScanRecordCollection scanRecInfo = dataAccess.GetScanRecordsInfo(msScanType);

                foreach (CpdInfo cpd in cpds)
                {
                    if (cpd.ScanType == msScanType)
                    {
                        mzFilter.Width = cpd.MzWidth;
                        mzFilter.Center = cpd.MzOfInterest;

                        // Add informational data for ChargeState and CE and IonPolarity and MSLevel...
                        List<IBdaMsScanRecInfo> recInfos = scanRecInfo.Select(cpd.IonPolarity, MSLevel.MSMS, rangeFilter);
                        foreach (IBdaMsScanRecInfo info in recInfos)
                        {
                            if (!info.CollisionEnergyIsDynamic)
                            {
                                if (cpd.CeVoltages == null)
                                {
                                    cpd.CeVoltages = new List<double>();
                                }

                                // Repeated energies are skipped, so CeVoltages lists each energy
                                // once, in the order first met.
                                if (!cpd.CeVoltages.Contains(info.CollisionEnergy))
                                {
                                    cpd.CeVoltages.Add(info.CollisionEnergy);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        //-------------------------------------------------------------------------//
        // ExtractChromatograms: Extract massive numbers of MRM chromatograms      //
        //-------------------------------------------------------------------------//
        private bool ExtractChromatograms( ref List<CpdInfo> cpds,
                                           IUnitsConverter converter,
                                           IDataAccess     dataAccess )
        {
            // Results go into a new list; the caller's list is replaced only after the loop, so a
            // cancellation leaves it unchanged.
            List<CpdInfo> retCpds = new List<CpdInfo>();

            if (cpds == null || cpds.Count == 0)
                return true;
            //
            // Prepare to extract chromatograms ...
            //
            IRange cgramMz   = new CenterWidthRange(0.0, 0.1);
            // The m/z range and the collection holding it are reused for every candidate; each
            // pass recentres the range and refills the collection.
            cgramMz.DataUnit =  DataUnit.AbsoluteMass;
            cgramMz.DataValueType = DataValueType.SingleFloat;
            cgramMz.PrecisionType = DisplayPrecisionType.Automatic;
            RangeCollection cgramMzFilter = new RangeCollection();
            cgramMzFilter.DataUnit = DataUnit.AbsoluteMass;
            cgramMzFilter.DataValueType = DataValueType.SingleFloat;
            cgramMzFilter.PrecisionType = DisplayPrecisionType.Automatic;

            IPSetExtractChrom extractFilter = new PSetExtractChrom();
            // The filter is shared across candidates, so the per-candidate settings in the loop
            // must overwrite whatever the previous candidate left in it.
            extractFilter.ChromatogramType = ChromType.TargetedMsMs;
            extractFilter.IncludeMassRanges.SetEmpty();
            extractFilter.IonizationMode = IonizationMode.Undefined;
            extractFilter.FragmentorVoltage.SetEmpty();
            extractFilter.SingleChromatogram = true;
            extractFilter.MSLevelFilter = MSLevel.MSMS;
            extractFilter.DoCycleSum = false; // By Default
            extractFilter.DesiredMSStorage = DesiredMSStorageType.AnyType;

            //
            // Set range if present.
            //
            double dtime;
            if (!dataAccess.GetMsDeviceDelayTime(out dtime))
            {
                dtime = 0.0;
            }

            DataUnit baseDataUnit = dataAccess.DataUnit.ChromXValueUnitType;
            // The first candidate's window is converted once as the default; later candidates
            // rebuild the range only when their window differs, which does not happen for lists
            // built by FindCompounds, since all candidates there share one window.
            double tstart = cpds[0].MinRtInMinutes;
            double tend = cpds[0].MaxRtInMinutes;
            IRange myRange =  null;
            if (tstart == 0.0 && tend == 0.0)
            {
                extractFilter.ScanRange.SetEmpty();
            }
            else
            {
                myRange = new MinMaxRange(tstart, tend);
                myRange.DataValueType =  DataValueType.Double;
                myRange.DataUnit = DataUnit.Minutes;
                // The window is held in minutes at zero delay; the delay is reapplied with the
                // argument order opposite to the range adjustment in FindCompounds, then the range
                // is converted to the data's x unit.
                if (dtime != 0.0)
                {
                    //here convert from minutes
                    DelayCalculator.Adjust(0.0, dtime, DataUnit.Minutes, myRange);
                }
                if (baseDataUnit != DataUnit.Minutes)
                {
                    converter.Convert(DataUnit.Minutes, baseDataUnit, myRange);
                    myRange.DataUnit = baseDataUnit;
                }
                extractFilter.ScanRange = myRange;
            }

            //
            // Extract chromatograms ...
            //
            try
            {
                StringBuilder buil;
                int lastPct;       int currPct;

                for( int i= 0; i < cpds.Count; i++ )
                {
                    //
                    // Check for Cancellation.
                    //
                    if (m_cancelIndicator != null && m_cancelIndicator.Cancel)
                    {
                        return false;
                    }


                    //
                    // Update progress.
                    //
                    lastPct = 0;
                    // lastPct is reset on each pass, so a message goes out for every chromatogram
                    // once the rounded percentage is above zero.
                    m_pctComplete = m_pc_ExamineData +
                                    ((double)i/(double)cpds.Count)*m_pc_ExtractCgrams;
                    currPct = (int)(m_pctComplete + 0.5);

                    if ( currPct > lastPct )
                    {
                        buil = new StringBuilder();
                        buil.AppendFormat(STR_CGRAM, i, cpds.Count);
                        lastPct = currPct;
                        NotifyAlgorithmProgress( ProgressStage.Preparation, buil.ToString(), lastPct);
                    }

                    //
                    // Set next range and extract chromatgram..
                    //
                    CpdInfo cpdInfo = cpds[i];

                    // A candidate that already has a chromatogram is passed through as it is.
                    if (cpdInfo.Chromatogram != null)
                    {
                        retCpds.Add(cpdInfo);
                        continue;
                    }
                    extractFilter.IonPolarityFilter = cpdInfo.IonPolarity;
                    double rtMinStart = cpdInfo.MinRtInMinutes;
                    double rtMinEnd = cpdInfo.MaxRtInMinutes;

                    // A 0/0 window clears the scan range, so the whole run is read.
                    if (rtMinStart == 0.0 && rtMinEnd == 0.0)
                    {
                        extractFilter.ScanRange.SetEmpty();
                    }
                    else if( rtMinStart != tstart || rtMinEnd != tend)
                    {
                        myRange = new MinMaxRange(rtMinStart, rtMinEnd);
                        myRange.DataValueType =  DataValueType.Double;
                        myRange.DataUnit = DataUnit.Minutes;
                        if (dtime != 0.0)
                        {
                            DelayCalculator.Adjust(0.0, dtime, DataUnit.Minutes, myRange);
                        }
                        if (baseDataUnit != DataUnit.Minutes)
                        {
                            converter.Convert(DataUnit.Minutes, baseDataUnit, myRange);
                            myRange.DataUnit = baseDataUnit;
                        }
                        extractFilter.ScanRange = myRange;
                    }

                    cgramMz.Center = cpdInfo.MzOfInterest;
                    cgramMz.Width = cpdInfo.MzWidth;
                    cgramMzFilter.SetEmpty();
                    cgramMzFilter.Add(cgramMz);
                    extractFilter.MzOfInterestFilter = cgramMzFilter;
                    // Clears any collision energy left in the shared filter by an earlier
                    // candidate's per-energy reads.
                    extractFilter.CollisionEnergy.SetEmpty();
                    // Scan-type settings are applied by FilterPropagator; polarity and storage
                    // type are set again after it.
                    FilterPropagator.SetupExtractChromForMSScanType (extractFilter, cpdInfo.ScanType);
                    extractFilter.IonPolarityFilter = cpdInfo.IonPolarity;
                    extractFilter.DesiredMSStorage = cpdInfo.DesiredMsStorageType;
                    int minCeIndex = 0;
                    List<MinMaxRange> ceRanges = GetCeRanges(cpdInfo);
                    // With more than one recorded energy each energy is read separately, and only
                    // chromatograms that have data points are kept.
                    if(ceRanges.Count > 1)
                    {
                        // Extract a set of chromatograms individually and average
                        //  only if they all are time aligned
                        List<IChromatogram> ceCgrams = new List<IChromatogram>();
                        foreach (MinMaxRange ceRange in ceRanges)
                        {
                            extractFilter.CollisionEnergy = ceRange;
                            IChromatogram[] ceCgram = dataAccess.ReadChromatogram(extractFilter);
                            if (ceCgram != null && ceCgram[0].Limits.Count > 0)
                            {
                                ceCgrams.Add(ceCgram[0]);
                            }
                        }

                        // Averaging needs at least two chromatograms; with exactly one it is used
                        // as read, and with none the candidate is dropped.
                        if(ceCgrams.Count > 1)
                        {
                            // Find first x value from all ce cgrams.
                            double first_x_value = Double.MaxValue;
                            // The chromatogram whose first x is lowest becomes the principal one,
                            // whose x axis the average uses; on a tie the earlier one stays.
                            for(int j = 0; j < ceCgrams.Count ; j ++)
                            {
                                double xvalue = ceCgrams[j].XYStore.GetX(0);
                                if(xvalue < first_x_value)
                                {
                                    minCeIndex = j;
                                    first_x_value = xvalue;
                                }
                            }

                            IXYData principleCgram = ceCgrams[minCeIndex];

                            IFXArrayStore arrStore = principleCgram.XYStore as IFXArrayStore;
                            double [] xArray = arrStore.GetXArray();
                            float [] yArray  = arrStore.GetYArray();

                            for(int ccIndex = 0; ccIndex < ceCgrams.Count; ccIndex++ )
                            {
                                // Skip principle cgram
                                if(ccIndex == minCeIndex)
                                    continue;

                                IXYData altCgram = ceCgrams[ccIndex];

                                IFXArrayStore altArrStore = altCgram.XYStore as IFXArrayStore;
                                double [] altXArray = altArrStore.GetXArray();
                                float [] altYArray  = altArrStore.GetYArray();

                                // Each point of another chromatogram is added into the principal
                                // bin that holds its x, where bin p spans [x[p-1], x[p]). Points
                                // before the principal's first x are stepped over and points at or
                                // beyond its last x are not added. Example: principal x 1.0, 1.1,
                                // 1.2 and other x 1.05, 1.15 add into indexes 1 and 2.
                                int altIndex = 0;
                                // search alt array for principle values and add if seen.
                                for (int  pcIndex = 1 ; pcIndex < xArray.Length ; pcIndex ++ )
                                {
                                    double prevX = xArray[pcIndex - 1];
                                    double currX = xArray[pcIndex];

                                    while(  altIndex < altXArray.Length)
                                    {
                                        double altX = altXArray[altIndex];

                                        if( altX < prevX)
                                        {
                                            altIndex ++;
                                            continue;
                                        }
                                        else if(  altX >= prevX && altX < currX )
                                        {
                                            yArray[pcIndex] = yArray[pcIndex] + altYArray[altIndex];
                                            altIndex ++;
                                            continue;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            // Average all values
                            int totalCes = ceCgrams.Count;
                            // Each value is divided by the number of chromatograms, not by how
                            // many points landed in that bin; index 0 never receives points from
                            // the others.
                            for (int pcIndex = 0 ; pcIndex < yArray.Length; pcIndex ++ )
                            {
                                yArray[pcIndex] = yArray[pcIndex]/totalCes;
                            }

                            // Update statistics.
                            IMSChromatogram cgram = ceCgrams[minCeIndex] as IMSChromatogram;
                            IMSChromDescription cD = cgram.Description.Clone() as IMSChromDescription;
                            // The averaged chromatogram's history description records collision
                            // energy 0 together with the averaged-CE algorithm info.
                            cD.MSDetails.CollisionEnergy = 0;
                            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(cgram, cD, PartialAlgorithmInfoAvgCE);
                        }
                        if(ceCgrams.Count > 0)
                        {
                            // A copy of the CpdInfo carries the new chromatogram, leaving the
                            // input record untouched.
                            CpdInfo newCpdInfo = new CpdInfo(cpdInfo);
                            newCpdInfo.Chromatogram = ceCgrams[minCeIndex] as IMSChromatogram;
                            retCpds.Add(newCpdInfo);
                        }
                    }
                    else
                    {
                        IChromatogram[] myCgram = dataAccess.ReadChromatogram(extractFilter);
                        if (myCgram != null)
                        {
                            // In the single-energy case every returned chromatogram that has data
                            // becomes its own entry.
                            foreach (IChromatogram chrom in myCgram)
                            {
                                IMSChromatogram msChrom = chrom as IMSChromatogram;
                                if (msChrom.Limits.Count > 0)
                                {
                                    CpdInfo newCpdInfo = new CpdInfo(cpdInfo);
                                    newCpdInfo.Chromatogram = msChrom;
                                    retCpds.Add(newCpdInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }


            // The caller's list is replaced through ref.
            cpds= retCpds;
            return true;
        }

        //-------------------------------------------------------------------------//
        // IntegrateChromatograms: Integrate chromatograms                         //
        //-------------------------------------------------------------------------//
        private bool IntegrateChromatograms( ref List<CpdInfo>  cpds,
                                             IUnitsConverter    converter,
                                             IDataAccess        dataAccess,
                                             IFindPeaks         intAlgo,
                                             IFindPeaksParameters iFindPksParams,
                                             bool limitedTimeRange,
                                             List<double> startAllowedRangesInMinutes,
                                             List<double> endAllowedRangesInMinutes)
        {
            // Integrates each chromatogram and emits one CpdInfo per surviving peak, each holding
            // a one-peak list in minutes at zero delay.
            List<CpdInfo> retCpds = new List<CpdInfo>();

            //
            // Get the MS device delay time.
            //
            double devDelay = 0.0;
            if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
            {
                devDelay = 0.0;
            }

            // Target units for the stored peak lists.
            IPSetUnits paramUnits = new PSetUnits();
            paramUnits.ChromXValueUnitType = DataUnit.Minutes;
            DataUnit aqUnit = dataAccess.DataUnit.ChromXValueUnitType;

            //
            // Loop through all chromatograms ...
            //
            int size = cpds.Count;
            for( int i= 0; i < cpds.Count; i++ )
            {
                //
                // Check for Cancellation.
                //
                if (m_cancelIndicator.Cancel)
                {
                    return false;
                }

                //
                // Update progress.
                //
                int lastPct = 0;
                m_pctComplete = m_pc_ExamineData +  m_pc_ExtractCgrams +
                                                    ((double)i/(double)size)*m_pc_IntegrateCgrams;
                int currPct = (int)(m_pctComplete + 0.5);

                if ( currPct > lastPct )
                {
                    StringBuilder buil = new StringBuilder();
                    buil.AppendFormat(STR_INTEGRATE, i, size);
                    lastPct = currPct;
                    NotifyAlgorithmProgress( ProgressStage.Preparation, buil.ToString(), lastPct);
                }

                //
                // Integrate this chromatogram.
                //
                CpdInfo cpdInfo = cpds[i];

                IMSChromatogram chrom = cpdInfo.Chromatogram;
                IFXLimits limits = chrom.Limits;
                IPeakList pkList = null;
                //
                // Find peaks will throw an exception for less than 100 data points so don't try ...
                //
                if ( limits.Count > 0 )
                {
                    // Point-count rules: 100 or more points go to the integrator; 6 to 99 are
                    // extended and integrated; if still no peak, fewer than 100 points give one
                    // peak spanning the whole chromatogram. So 1 to 5 points always give the
                    // whole-chromatogram peak, while 100 or more points with no peak found give no
                    // compound.
                    if (limits.Count >= 100)
                    {
                        intAlgo.FindPeaks(chrom, iFindPksParams, ref pkList);
                    }
                    if (pkList == null || pkList.Count < 1 )
                    {
                        if (limits.Count < 100 &&  limits.Count > 5)
                        {
                            pkList = FindPeaksUtilities.ExtendAndIntegrate(chrom, intAlgo, iFindPksParams);
                        }
                    }

                    if ( (pkList == null || pkList.Count < 1) && chrom.Limits.Count < 100 )
                    {
                        pkList = FindCpdsUtilities.WholeChromatogramPeak(chrom);
                    }
                    if ( (pkList != null) && (pkList.Count > 0) )
                    {
                        // Walks the list backward so RemoveAt does not shift the peaks not yet
                        // visited.
                        for (int j= pkList.Count - 1; j >= 0; j-- )
                        {
                            IChromPeak peak = pkList[j] as IChromPeak;

                            double rtInMinutes = peak.CenterX;
                            double widthInMinutes = 0.0;
                            // Width prefers the measured full width at half maximum, then a stored
                            // width, then EndX − StartX, which is written back into the peak as
                            // its width.
                            IResultAttributes peakAttr = peak as IResultAttributes;
                            //first look for measured
                            if (peakAttr.HasValue( ResultAttribute.FullWidthAtHalfMaximum ))
                            {
                                widthInMinutes = peak.FullWidthAtHalfMaximum;
                            }
                            else
                            {
                                //else look for Start, End resulst to compute the width
                                if ( !peakAttr.HasValue( ResultAttribute.Width ) )
                                {
                                    if (peakAttr.HasValue( ResultAttribute.StartX ) &&
                                        peakAttr.HasValue( ResultAttribute.EndX ) )
                                    {
                                        peak.Width = peak.EndX - peak.StartX;
                                    }
                                }

                                if ( peakAttr.HasValue( ResultAttribute.Width ) )
                                {
                                    widthInMinutes = peak.Width;
                                }
                            }

                            //hereby convert from current x axis typr to minutes
                            if (aqUnit == DataUnit.Seconds )
                            {
                                // Brings apex time and width to minutes for comparison with the
                                // limits: seconds go through WidthInMinutes and the converter,
                                // MassAxis values are divided by 60, e.g. 90 becomes 1.5.
                                widthInMinutes = peak.WidthInMinutes;
                                ICoreList<double> masterXList = new CoreList<double>();
                                masterXList.Add(peak.CenterX);
                                masterXList[0] = converter.Convert(aqUnit, DataUnit.Minutes, masterXList[0]);
                                rtInMinutes = masterXList[0];
                            }
                            else if (aqUnit == DataUnit.MassAxis)
                            {
                                widthInMinutes = widthInMinutes/60.0;
                                rtInMinutes = rtInMinutes/60.0;

                            }
                            // Removes the device delay from the apex so it compares with the
                            // allowed ranges, which were shifted the same way.
                            rtInMinutes = DelayCalculator.Adjust(devDelay, 0.0, DataUnit.Minutes, rtInMinutes);

                            // Example: with the default 0.25, a peak 0.3 minutes wide is dropped.
                            if (widthInMinutes > m_maxWidthInMinutes)
                            {
                                pkList.RemoveAt(j);
                                continue;
                            }

                            // A peak survives if its apex lies inside any allowed range, both
                            // bounds included; e.g. ranges 2–4 and 6–8 keep an apex at 3.5 and
                            // drop one at 5.
                            if (limitedTimeRange)
                            {
                                // Find if current peak is in any of the allowed ranges
                                bool foundInAnyTimeRange = false;
                                for (int k = 0; k < startAllowedRangesInMinutes.Count; k++)
                                {
                                    // Tolerance some deviance because the rtInMinutes is adjusted to account for device delay.
                                    double start = startAllowedRangesInMinutes[k] - double.Epsilon;
                                    double end = endAllowedRangesInMinutes[k] + double.Epsilon;
                                    if (rtInMinutes >= start && rtInMinutes <= end)
                                    {
                                        foundInAnyTimeRange = true;
                                    }
                                }
                                if (!foundInAnyTimeRange)
                                {
                                    pkList.RemoveAt(j);
                                    continue;
                                }
                            }
                        }
                    }
                }

                if (pkList != null)
                {
                    // An emptied clone serves as a template so each peak gets a fresh list of the
                    // same kind.
                    IPeakList usedPks = pkList.Clone();
                    usedPks.Clear();
                    for( int j = 0; j < pkList.Count; j++ )
                    {
                        IPeakList localPksList = usedPks.Clone();
                        localPksList.Add(pkList[j].Clone());
                        CpdInfo cpdInfoNew = new CpdInfo(cpdInfo);
                        // A lone peak keeps the original chromatogram; with several, each entry
                        // gets a clone so the peak lists attached below do not overwrite one
                        // another.
                        if (pkList.Count == 1)
                        {
                            cpdInfoNew.Chromatogram = cpdInfo.Chromatogram;
                        }
                        else
                        {
                            cpdInfoNew.Chromatogram = cpdInfo.Chromatogram.Clone();
                        }
                        // The chromatogram's list stays in data units; when conversion is needed,
                        // the CpdInfo gets a separate copy converted to minutes with the delay
                        // removed.
                        cpdInfoNew.Chromatogram.PeakList = localPksList;

                        if( aqUnit != DataUnit.Minutes || devDelay != 0.0 )
                        {
                            localPksList = localPksList.Clone();
                            if ( aqUnit != DataUnit.Minutes )
                            {
                                IConvertibleValueContainer idc = localPksList as IConvertibleValueContainer;
                                idc.ConvertUnits(paramUnits, converter);
                            }
                            if (devDelay != 0.0)
                            {
                                IAdjustDelayTime dela = localPksList as IAdjustDelayTime;
                                dela.AdjustDelayTime(devDelay, 0.0);
                            }
                        }
                        // When no conversion is needed, the chromatogram and the CpdInfo share the
                        // same one-peak list.
                        cpdInfoNew.PeakList = localPksList;
                        retCpds.Add(cpdInfoNew);
                    }
                }
            }
            // A chromatogram with no surviving peak contributes nothing, so its candidate
            // disappears here.
            cpds = retCpds;
            return true;
        }

        //-------------------------------------------------------------------------//
        // CreateCompoundObjects: Create compound parameterization.                //
        //-------------------------------------------------------------------------//
        private void CreateCompoundObjects( List<CpdInfo> cpdInfoList,
                                            string        analysisFileName,
                                            IUnitsConverter converter,
                                            IDataAccess     dataAccess )
        {
            // Builds each compound: details snapshot, identity and the time, area and height of
            // its single peak, then converted to the data's units with the delay applied.
            IPSetUnits baseUnits = dataAccess.DataUnit;
            DataUnit aqUnit = baseUnits.ChromXValueUnitType;
            IAcqMetaData acqMetaData = dataAccess.AcquisitionMetaData;
            for( int i = 0; i < cpdInfoList.Count; i++ )
            {
                //
                // Create details for chromatogram.
                //
                CpdInfo localCpdInfo = cpdInfoList[i];
                // Snapshots the current CpdInfo fields, including the peak list and MS window,
                // into new details, so this must follow ExtractSpectrumHeaderInformation.
                localCpdInfo.SetNewCpdDetail();
                ICpdDetails localCpdDetails = localCpdInfo.CpdDetails;

                //
                // Now create the CPD Result for this chromatogram.
                //
                //
                // Fill in CpdResult information.
                //
                Compound compound = new Compound();
                ICompound iCpd = compound;
                compound.AcquisitionMetaData = acqMetaData;
                iCpd.CpdMiningAlgorithm = CpdMiningAlgorithm.ManualMsMs;
                iCpd.SetCpdDetails(localCpdDetails.AlgorithmType, localCpdDetails);
                iCpd.CpdSpectralTypes = CpdSpectralTypes.MassChromatogram | CpdSpectralTypes.RtPeak;
                iCpd.CompoundNumber = localCpdInfo.CompoundNumber;
                iCpd.IonPolarity = localCpdInfo.IonPolarity;
                iCpd.SignificantIonMz = localCpdInfo.MzOfInterest;
                // Charge state 0 means none was found, so the Z fields stay unset.
                if (localCpdInfo.ChargeState != 0)
                {
                    iCpd.MinZ = localCpdInfo.ChargeState;
                    iCpd.MaxZ = localCpdInfo.ChargeState;
                    iCpd.ZCount = 1;
                }

                if (localCpdInfo.BasePeakMz > 0.0)
                {
                    iCpd.BasePeakMz = localCpdInfo.BasePeakMz;
                }
                iCpd.AlgorithmName = PartialAlgorithmInfo.VariationName;
                iCpd.DataFileName = analysisFileName;
                // Times come from the minutes-based peak copy; ConvertUnits and AdjustToDelay
                // below move them into the file's units and delay.
                IChromPeak peak = localCpdInfo.PeakList[0] as IChromPeak;

                iCpd.EndTime = peak.EndX;
                iCpd.RetentionTime =  peak.CenterX;
                iCpd.StartTime = peak.StartX;
                iCpd.Area = peak.Area;
                iCpd.Height = peak.Height;
                IResultAttributes peakAttr = peak as IResultAttributes;
                if (peakAttr.HasValue( ResultAttribute.Width ))
                {
                    iCpd.Width = peak.Width;
                }

                IConvertibleValueContainer idc = compound as IConvertibleValueContainer;

                idc.ConvertUnits(baseUnits, acqMetaData);
                double devDelay;
                if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
                {
                    devDelay = 0.0;
                }
                if (devDelay != 0.0)
                {
                    IDelayTimeContainer dela = iCpd as IDelayTimeContainer;
                    dela.AdjustToDelay(devDelay);
                }

                localCpdInfo.Compound = iCpd;
            }
        }

        //-------------------------------------------------------------------------//
        // GetMsMsScanTypes(): Check to see what common scan types we need to      //
        //                      to examine.                                        //
        //-------------------------------------------------------------------------//
        private List<MSScanType> GetMsMsScanTypes( MSScanType typesPresent )
        {
            List<MSScanType> msMsTypes = new List<MSScanType>();

            // Enum.GetValues returns every named constant, including the aggregate flags, so those
            // are excluded; the Contains check stops a type from being added twice.
            foreach ( MSScanType curType in Enum.GetValues(typeof(MSScanType)) )
            {
                if ( BaseUtilities.IsScanTypeMSMS(curType)  &&
                     curType != MSScanType.All &&
                     curType != MSScanType.AllMS &&
                     curType != MSScanType.AllMSN &&
                     (typesPresent & curType) > 0 &&
                     !msMsTypes.Contains(curType) ) // a type's other names give its value again
                {
                    msMsTypes.Add(curType);
                }
            }

            return(msMsTypes);
        } // end GetMsMsScanTypes

        //-------------------------------------------------------------------------//
        // ExtractMsSpectra: Extract rt-matched spectra.                           //
        //-------------------------------------------------------------------------//
        /// <summary>
        /// Adds each compound's product ion spectra: the scans of its scan type, polarity and
        /// precursor window under its chromatogram peak, averaged over all collision energies or
        /// one spectrum per energy (perCe). False when cancelled.
        /// </summary>
        private bool ExtractMsMsSpectra( List<CpdInfo> cpds, ICoreList<ICpdResult> cpdResults, IDataAccess dataAccess, bool perCe )
        {
            double devDelay;
            if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
            {
                devDelay = 0.0;
            }
            // Both lists are indexed together and the loop stops at the shorter one.
            for (int i = 0; i < cpds.Count && i < cpdResults.Count; i++)
            {
                if (m_cancelIndicator.Cancel)
                {
                    return false;
                }
                m_pctComplete = m_pc_ExamineData + m_pc_ExtractCgrams + m_pc_IntegrateCgrams + m_pc_AssembleCompounds +
                                (((double)i / (double)cpds.Count) * m_pc_ExtractMsMsSpectra);
                StringBuilder message = new StringBuilder();
                message.AppendFormat(STR_MSMS_SPECTRA, i, cpds.Count);
                NotifyAlgorithmProgress(ProgressStage.Preparation, message.ToString(), (int)(m_pctComplete + 0.5));

                CpdInfo cpd = cpds[i];
                double start = cpd.MinRtInMinutes;
                double end = cpd.MaxRtInMinutes;
                // The peak's start and end give the averaging window; without a peak the
                // candidate's chromatogram window is used. The delay is then added to both ends.
                IChromPeak peak = cpd.PeakList != null && cpd.PeakList.Count > 0 ? cpd.PeakList[0] as IChromPeak : null;
                if (peak != null)
                {
                    start = peak.StartX;
                    end = peak.EndX;
                }
                PSetExtractSpectrum request = new PSetExtractSpectrum();
                request.SpectrumType = SpecType.MassSpectrum;
                request.MSLevelFilter = MSLevel.MSMS;
                request.MSScanTypeFilter = cpd.ScanType;
                request.IonPolarityFilter = cpd.IonPolarity;
                request.DesiredMSStorage = cpd.DesiredMsStorageType;
                request.AverageSpectrum = true;
                request.MzOfInterestFilter.Add(new CenterWidthRange(cpd.MzOfInterest, cpd.MzWidth));
                request.ScanRange.Add(new MinMaxRange(DelayCalculator.Adjust(0.0, devDelay, start), DelayCalculator.Adjust(0.0, devDelay, end)));

                // A null entry means no collision-energy filter, giving one spectrum averaged over
                // all energies; this also happens in per-energy mode when no fixed energies were
                // recorded.
                List<MinMaxRange> energies = perCe ? GetCeRanges(cpd) : new List<MinMaxRange>();
                if (energies.Count == 0)
                {
                    energies.Add(null);
                }
                foreach (MinMaxRange energy in energies)
                {
                    // Each energy works on its own clone, so one energy's filter never reaches the
                    // next request.
                    IPSetExtractSpectrum one = request.Clone();
                    if (energy != null)
                    {
                        one.CollisionEnergy = energy;
                    }
                    ISpectrum[] spectra = dataAccess.ReadSpectrum(one);
                    // Only the first spectrum returned is used; when none comes back that energy
                    // adds nothing.
                    IMassSpectrum msms = spectra != null && spectra.Length > 0 ? spectra[0] as IMassSpectrum : null;
                    if (msms == null)
                    {
                        continue;
                    }
                    IMassSpecDescription desc = msms.Description;
                    desc.CompoundNumber = cpd.CompoundNumber;
                    desc.CpdMiningAlgorithm = CpdMiningAlgorithm.ManualMsMs;
                    // Per-energy spectra are tagged with the plain algorithm info, averaged ones
                    // with the averaged-CE variant.
                    FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(msms, desc, perCe ? PartialAlgorithmInfo : PartialAlgorithmInfoAvgCE);
                    cpdResults[i].FxDataList.Add(msms);
                }
            }
            return true;
        }

        private bool ExtractMsSpectra( List<CpdInfo>    cpds,
                                       ICoreList<ICpdResult> cpdResults,
                                       IDataAccess      dataAccess )
        {
            //
            // Build filter for extracting spectrum with fast summation.
            //
            IPSetExtractSpectrum extractSpectrumPSet = new PSetExtractSpectrum();
            extractSpectrumPSet.MSLevelFilter = MSLevel.MS;
            extractSpectrumPSet.MSScanTypeFilter = MSScanType.MS;
            extractSpectrumPSet.IonizationMode = IonizationMode.Undefined;
            extractSpectrumPSet.FragmentorVoltage.SetEmpty();
            extractSpectrumPSet.CollisionEnergy.SetEmpty();
            extractSpectrumPSet.ExtractByCycle = false;
            extractSpectrumPSet.ScanMethodNumber = 0;
            extractSpectrumPSet.MzOfInterestFilter.SetEmpty();
            extractSpectrumPSet.DesiredMSStorage = DesiredMSStorageType.AnyType;

            RangeCollection scanTimes = new RangeCollection();
            scanTimes.DataUnit = DataUnit.Minutes;
            scanTimes.DataValueType = DataValueType.Double;
            scanTimes.PrecisionDigits = 2;
            scanTimes.PrecisionType = DisplayPrecisionType.Automatic;

            MinMaxRange scanTimeRange = new MinMaxRange();

            IUnitsAndPrecision tempUnitAndPrecision = scanTimeRange as IUnitsAndPrecision;
            tempUnitAndPrecision.CopyFrom(scanTimes.UnitsAndPrecision);
            scanTimes.Add(scanTimeRange);

            extractSpectrumPSet.ScanRange = scanTimes;

            List<IParameterSet> paramPSets = new List<IParameterSet>();

            IPSetExtractSpectrum localExtractSpectrumPSet = null;
            double devDelay;
            if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
            {
                devDelay = 0.0;
            }

            for( int i= 0; i < cpds.Count; i++ )
            {
                //
                // Check for Cancellation.
                //
                if (m_cancelIndicator.Cancel)
                {
                    return false;
                }

                //
                // Update progress.
                //
                int lastPct = 0;
                // This stage starts after the full 20 percent of the MS/MS stage, whether or not
                // MS/MS spectra were extracted, so it runs from 80 to 100.
                m_pctComplete = m_pc_ExamineData + m_pc_ExtractCgrams + m_pc_IntegrateCgrams + m_pc_AssembleCompounds +
                                (((double)i/(double)cpds.Count) * m_pc_ExtractMsSpectra) +
                                m_pc_ExtractMsMsSpectra;
                int currPct = (int)(m_pctComplete + 0.5);

                if ( currPct > lastPct )
                {
                    StringBuilder buil = new StringBuilder();
                    buil.AppendFormat(STR_MS_SPECTRA, i, cpds.Count);
                    lastPct = currPct;
                    NotifyAlgorithmProgress( ProgressStage.Preparation, buil.ToString(), lastPct);
                }

                //
                // Get relevant information
                //
                CpdInfo cpd = cpds[i];
                localExtractSpectrumPSet = extractSpectrumPSet.Clone();
                localExtractSpectrumPSet.IonPolarityFilter = cpd.IonPolarity;
                localExtractSpectrumPSet.DesiredMSStorage = cpd.DesiredMsStorageType;
                MinMaxRange localSR = localExtractSpectrumPSet.ScanRange[0] as MinMaxRange;
                // The MS scan window comes from ExtractSpectrumHeaderInformation; the delay is
                // added to both ends.
                localSR.Min = DelayCalculator.Adjust(0.0, devDelay, cpd.MinMsRtInMinutes);
                localSR.Max = DelayCalculator.Adjust(0.0, devDelay, cpd.MaxMsRtInMintues);

                //
                // Grab spectra.
                //
                ISpectrum[] sams = null;
                IMassSpectrum nextMs = null;
                sams = dataAccess.ReadSpectrum(localExtractSpectrumPSet);

                if (sams != null && sams.Length >= 1)
                {
                    nextMs = sams[0] as IMassSpectrum;
                }

                if (nextMs != null)
                {
                    // A cloned description carries the compound number and algorithm into the
                    // processing history.
                    IMassSpecDescription nextDesc = nextMs.Description.Clone() as IMassSpecDescription;
                    nextDesc.CompoundNumber = cpd.CompoundNumber;
                    nextDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.ManualMsMs;
                    FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(nextMs, nextDesc, PartialAlgorithmInfo);
                    cpdResults[i].FxDataList.Add(nextMs);
                }

            }
            return true;
        } // End ExtractMsSpectra

        //-------------------------------------------------------------------------//
        // ExtractSpectrumHeaderInformation: Extract base peak values for all      //
        //                                   MS/MS scan types.                     //
        //-------------------------------------------------------------------------//
        bool ExtractSpectrumHeaderInformation ( List<MSScanType>    scanTypes,
                                                List<CpdInfo>       cpds,
                                                IDataAccess         dataAccess )
        {
            // For each compound, finds the base peak m/z and charge state of the MS/MS scan
            // nearest its apex, and the span of MS scans within its peak, used later for compound
            // details and the MS spectrum window.
            double devDelay;
            if (!dataAccess.GetMsDeviceDelayTime(out devDelay))
            {
                devDelay = 0.0;
            }

            //
            // First pull back base peak mz and charge state information from
            // all ms/ms scan types needed.
            //
            CenterWidthRange ranges = new CenterWidthRange();
            IRange[] rangeArr = new IRange[1];
            rangeArr[0] = ranges;
            // Each compound is matched against the records of every listed scan type, not only its
            // own; a later type's values replace an earlier one's when its charge state is
            // positive. The MS records are fetched again for each type.
            foreach ( MSScanType cur in scanTypes )
            {
                IBdaMsScanRecordCollection scanTypeInfo = dataAccess.GetScanRecordsInfo(cur);
                IBdaMsScanRecordCollection scanInfo1 = dataAccess.GetScanRecordsInfo(MSScanType.MS);
                //
                // Update the cpds.
                //
                foreach ( CpdInfo nextCpd in cpds )
                {
                    ranges.Center = nextCpd.MzOfInterest;
                    ranges.Width = nextCpd.MzWidth;
                    // Every entry reaching here came out of integration with exactly one peak,
                    // which supplies the time bounds and apex.
                    IChromPeak peak = nextCpd.PeakList[0]as IChromPeak;
                    double rtStart = peak.StartX;
                    double rtEnd = peak.EndX;
                    double rt = peak.CenterX;

                    rtStart -= double.Epsilon;
                    rtEnd += double.Epsilon;

                    //
                    // Find out scan records for first ms/ms scan type with this mz, in
                    // the right polarity, with distance to rt less than the chromatographic
                    // peak width.
                    //

                    List<IBdaMsScanRecInfo> selRecInt = scanTypeInfo.Select(nextCpd.IonPolarity, MSLevel.MSMS, rangeArr);

                    if (selRecInt.Count > 0)
                    {
                        double basePeakMz = selRecInt[0].BasePeakMz;
                        int    chargeState = selRecInt[0].ChargeState;

                        double dist = Math.Abs(selRecInt[0].ScanTime - rt);
                        // Keeps the record nearest the apex; on a tie the earlier one stays.
                        // Example: apex 2.2 with scans at 2.0, 2.15 and 2.5 picks 2.15.
                        foreach ( IBdaMsScanRecInfo nextRec in selRecInt )
                        {
                            double tmp = Math.Abs(nextRec.ScanTime - rt);
                            if ( tmp < dist )
                            {
                                basePeakMz = nextRec.BasePeakMz;
                                chargeState = nextRec.ChargeState;
                                dist = tmp;
                            }
                        }

                        // Values are stored only when the record has a positive charge state, so a
                        // compound may keep a base peak m/z of 0.
                        if ( chargeState > 0 )
                        {
                            nextCpd.ChargeState = chargeState;
                            nextCpd.BasePeakMz  = basePeakMz;
                        }

                    }
                    //
                    // Now pull out the min-max ms-rt values for those scan which are
                    // within the peak rt start and ends.  Otherwise pull out nearest
                    // to peak rt.
                    //
                    selRecInt = scanInfo1.Select(nextCpd.IonPolarity, MSLevel.MS, null);
                    // Every MS-level record of this polarity is considered, with no m/z filter.
                    if (selRecInt.Count > 0)
                    {
                        double msrt =  selRecInt[0].ScanTime;
                        double dist = Math.Abs(rt - selRecInt[0].ScanTime);
                        double minMsRt = Double.MaxValue;
                        double maxMsRt = Double.MinValue;

                        foreach ( IBdaMsScanRecInfo nextRec in selRecInt )
                        {
                            double next = nextRec.ScanTime;
                            double tmp = Math.Abs(rt-next);

                            // MS scans inside the peak set the window; e.g. a peak from 2.0 to 2.4
                            // with scans at 1.9, 2.1, 2.3 and 2.5 gives 2.1 to 2.3.
                            if ( next >= rtStart && next <= rtEnd )
                            {
                                if ( next  < minMsRt )
                                {
                                    minMsRt = next;
                                }
                                if ( next > maxMsRt )
                                {
                                    maxMsRt = next;
                                }
                            }
                            else if ( tmp < dist )
                            {
                                dist = tmp;
                                msrt = nextRec.ScanTime;
                            }
                        }
                        // With no MS scan inside the peak, both ends become the single scan
                        // nearest the apex, so only that scan is read later.
                        if ( minMsRt == Double.MaxValue )
                        {
                            minMsRt = msrt;
                            maxMsRt = msrt;
                        }

                        nextCpd.MinMsRtInMinutes = minMsRt;
                        nextCpd.MaxMsRtInMintues = maxMsRt;
                    }
                }
            }

            return(true);
        } // end ExtractSpectrumHeaderInformation

        //-------------------------------------------------------------------------//
        // AddProcessingInfoToCgram: add processing info                           //
        //-------------------------------------------------------------------------//
        private void AddProcessingInfoToCgram ( CpdInfo info )
        {
            // The compound number goes onto a cloned description, which is handed with the
            // algorithm info to the processing-history update.
            IChromatogram cgram = info.Chromatogram;
            IMSChromDescription cgDesc = cgram.Description.Clone() as IMSChromDescription;
            cgDesc.CompoundNumbers.Add(info.CompoundNumber);
            cgDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.ManualMsMs;
            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(cgram, cgDesc, PartialAlgorithmInfo);
        }

        //-------------------------------------------------------------------------//
        // FileHasMsData: checks if the file has MS data                           //
        //-------------------------------------------------------------------------//
        private bool FileHasMsData(IDataAccess dataFile)
        {
            // True only when plain MS scans are present, not merely MS/MS ones.
            bool fileHasMS = false;
            IBDAFileInformation fileInfo = dataFile.FileInformation;
            if ( fileInfo.IsMSDataPresent() )
            {
                IBDAMSScanFileInformation scanFileInfo = fileInfo.MSScanFileInformation;
                if( (scanFileInfo.ScanTypes & MSScanType.MS) != 0 )
                {
                    return true;
                }
            }

            return(fileHasMS);
        }

        //-------------------------------------------------------------------------//
        // PartialAlgorithmInfo: algorithm information for processing history     //
        //-------------------------------------------------------------------------//
        private static IAlgorithmInfo PartialAlgorithmInfo
        {
            // Builds a new info object on every read and also stores it in the shared static
            // field.
            get
            {
                m_algoInfo = new AlgorithmInfo("Find Compound",
                                               BaseUtilities.GetResourceString("ManualMsMs", true),
                                               "1.0.0.0",
                                               "Agilent Technologies, Inc.",
                                               new List<IParameterSet>());
                return m_algoInfo;
            }
        }

        //-------------------------------------------------------------------------//
        // PartialAlgorithmInfoAvgCE: algorithm information for CE averaged data  //
        //-------------------------------------------------------------------------//
        private static IAlgorithmInfo PartialAlgorithmInfoAvgCE
        {
            get
            {
                // Same as PartialAlgorithmInfo but marked as averaged over collision energies.
                m_algoInfo = new AlgorithmInfo("Find Compound",
                                               BaseUtilities.GetResourceString("ManualMsMs", true),
                                               "1.0.0.0",
                                               "Agilent Technologies, Inc.",
                                               new List<IParameterSet>(),
                                               SpectrumExtractDetails.AverageCE);
                return m_algoInfo;
            }
        }


        //-------------------------------------------------------------------------//
        // CpdInfo: private structure                                              //
        //-------------------------------------------------------------------------//
        private class CpdInfo
        {
            /// <summary>
            /// Working record passed through every stage: scan type, polarity and precursor window
            /// come from clustering, times and the peak from integration, header values from the
            /// scan records, and finally the compound.
            /// </summary>
            public MSScanType            ScanType;
            public IonPolarity           IonPolarity;
            public double                MzOfInterest;
            public double                MzWidth;
            /// <summary>
            /// Chromatogram window in minutes at zero delay; 0 and 0 mean the whole run.
            /// </summary>
            public double                MinRtInMinutes;
            public double                MaxRtInMinutes;
            /// <summary>
            /// Holds one peak after integration, in minutes at zero delay; the comparers and later
            /// stages read element 0.
            /// </summary>
            public IPeakList             PeakList;
            public double                BasePeakMz;
            public int                   ChargeState;
            /// <summary>
            /// MS scan span used for the MS spectrum, set by ExtractSpectrumHeaderInformation.
            /// </summary>
            public double                MinMsRtInMinutes;
            public double                MaxMsRtInMintues;
            public DesiredMSStorageType  DesiredMsStorageType;
            /// <summary>
            /// Distinct fixed collision energies; every constructor creates the list, so it is
            /// non-null after construction.
            /// </summary>
            public List<double>           CeVoltages;

            public int                   CompoundNumber;
            public CpdDetailsTargetedMsMs  CpdDetails;
            public IMSChromatogram       Chromatogram;
            public IPSetPeakSpectrumExtraction  PSetAPSE;
            public ICompound             Compound;

            //-------------------------------------------------------------------------//
            // CpdInfo: Constructor                                                    //
            //-------------------------------------------------------------------------//
            public CpdInfo(MSScanType type, IonPolarity polarity,
                            double mz, double mzWidth,
                            IPSetPeakSpectrumExtraction pSetAPSE )
            {
                this.ScanType = type;
                this.IonPolarity = polarity;
                this.MzOfInterest = mz;
                this.MzWidth = mzWidth;
                this.MinRtInMinutes = 0.0;
                this.MaxRtInMinutes = 0.0;
                this.MinMsRtInMinutes = 0.0;
                this.MaxMsRtInMintues = 0.0;
                this.BasePeakMz = 0.0;
                this.ChargeState = 0;
                this.CompoundNumber = 0;
                this.CpdDetails = null;
                this.Chromatogram = null;
                this.PeakList = null;
                this.PSetAPSE = pSetAPSE;
                this.DesiredMsStorageType = DesiredMSStorageType.AnyType;
                CeVoltages = new List<double>();
            }

            /// <summary>
            /// Rebuilds a record from a stored compound and its details; charge state and base peak
            /// m/z are copied only when the compound has them, and the chromatogram is left null to
            /// be read again.
            /// </summary>
            public CpdInfo(ICompound compound, CpdDetailsTargetedMsMs details)
            {
                IResultAttributes localCompound = compound as IResultAttributes;
                this.ScanType = details.ScanType;
                this.IonPolarity = details.IonPolarity;
                this.MzOfInterest = details.MzOfInterest;
                this.MzWidth = details.MzWidth;
                this.MinRtInMinutes = details.MinRtInMinutes;
                this.MaxRtInMinutes = details.MaxRtInMinutes;
                this.MinMsRtInMinutes = details.MinMsRtInMinutes;
                this.MaxMsRtInMintues = details.MaxMsRtInMinutes;
                this.PSetAPSE = details.PSetAPSE;
                this.PeakList = details.PeakList;
                this.Compound = compound;
                this.BasePeakMz = 0.0;
                this.ChargeState = 0;
                this.DesiredMsStorageType = details.DesiredMSStorageType;
                CeVoltages = new List<double>();

                this.CompoundNumber = compound.CompoundNumber;
                if ( localCompound.HasValue( ResultAttribute.BasePeakMz ) )
                {
                    this.BasePeakMz = compound.BasePeakMz;
                }
                if( localCompound.HasValue( ResultAttribute.MinZ) )
                {
                    this.ChargeState = compound.MinZ;
                }

                this.CpdDetails = details;
                this.Chromatogram = null;
            }

            /// <summary>
            /// Field-by-field copy: chromatogram, peak list, compound and details are shared
            /// references, while the energy list is copied so each record's list can change on its
            /// own.
            /// </summary>
            public CpdInfo(CpdInfo source )
            {
                this.ScanType = source.ScanType;
                this.IonPolarity = source.IonPolarity;
                this.MzOfInterest = source.MzOfInterest;
                this.MzWidth = source.MzWidth;
                this.MinRtInMinutes = source.MinRtInMinutes;
                this.MaxRtInMinutes = source.MaxRtInMinutes;
                this.MinMsRtInMinutes = source.MinMsRtInMinutes;
                this.MaxMsRtInMintues = source.MaxMsRtInMintues;
                this.BasePeakMz = source.BasePeakMz;
                this.ChargeState = source.ChargeState;
                this.Compound = source.Compound;
                this.CompoundNumber = source.CompoundNumber;
                this.CpdDetails = source.CpdDetails;
                this.Chromatogram = source.Chromatogram;
                this.PeakList = source.PeakList;
                this.PSetAPSE = source.PSetAPSE;
                this.DesiredMsStorageType = source.DesiredMsStorageType;
                this.CeVoltages = new List<double>(source.CeVoltages);
            }
            //-------------------------------------------------------------------------//
            // SetNewCpdDetail: Set new cpd detail.                                    //
            //-------------------------------------------------------------------------//
            public void SetNewCpdDetail()
            {

                // Built from the current field values, so values assigned to the record afterwards
                // do not reach these details.
                this.CpdDetails = new CpdDetailsTargetedMsMs( this.ScanType, this.IonPolarity,
                                                              this.DesiredMsStorageType,
                                                              this.MzOfInterest,
                                                              this.MzWidth, 
                                                              this.MinRtInMinutes,
                                                              this.MaxRtInMinutes,
                                                              this.MinMsRtInMinutes,
                                                              this.MaxMsRtInMintues,
                                                              this.PeakList,
                                                              this.PSetAPSE );


            } // end SetNewCpdDetail
        }

        private class CpdInfoHeightComparer : IComparer<CpdInfo>
        {
            /// <summary>
            /// Orders by the height of each record's first peak, ascending, with null records
            /// first; both records need a non-empty peak list.
            /// </summary>
            public int Compare( CpdInfo x, CpdInfo y )
            {
                if (object.ReferenceEquals(x, y))
                {
                    return 0;
                }
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }

                IPeakList pkListX = x.PeakList;
                IPeakList pkListY = y.PeakList;
                double hgtX = pkListX[0].Height;
                double hgtY = pkListY[0].Height;

                if (hgtX < hgtY)
                {
                    return -1;
                }
                else if (hgtX > hgtY)
                {
                    return (1);
                }
                return (0);
            }
        }

        private class CpdInfoRTComparer : IComparer<CpdInfo>
        {
            /// <summary>
            /// Orders by the apex time of the first peak; equal times compare as equal, and since
            /// List.Sort is not stable such entries may end up in either order.
            /// </summary>
            public int Compare( CpdInfo x, CpdInfo y )
            {
                if (object.ReferenceEquals(x, y))
                {
                    return 0;
                }
                if (x == null && y == null)
                {
                    return 0;
                }
                else if (x == null)
                {
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }

                IPeakList pkListX = x.PeakList;
                IPeakList pkListY = y.PeakList;
                double rtX = pkListX[0].CenterX;
                double rtY = pkListY[0].CenterX;

                if (rtX < rtY)
                {
                    return -1;
                }
                else if (rtX > rtY)
                {
                    return (1);
                }
                return (0);
            }
        }



        //
        // Extracts library spectra for the collision energies present in the
        // data file, using fixed window offsets.
        //
        private class LibSpectraProcessing
        {
            //
            // ProcessedResult encapsulates the spectra created from
            // the LowSpec minus the HighSpec method for a specific
            // CollisionEnergy.
            //
            private class ProcessedResult
            {
                /// <summary>
                /// Holds one collision energy's outcome: the spectra inside and outside the main
                /// TIC region, the cleaned spectrum, and the matched peaks that were removed or
                /// flagged.
                /// </summary>
                private double m_collisionEnergy;
                public double CollisionEnergy
                {
                    get { return (m_collisionEnergy); }
                    set { m_collisionEnergy = value; }
                }

                private IMassSpectrum m_cleanedSpectrum;
                public IMassSpectrum CleanedSpectrum
                {
                    get {  return m_cleanedSpectrum;  }
                    set { m_cleanedSpectrum = value;  }
                }

                private IMassSpectrum m_spectrumAboveRange;
                public IMassSpectrum SpectrumAboveRange
                {
                    get { return m_spectrumAboveRange; }
                    set { m_spectrumAboveRange = value; }
                }

                private IMassSpectrum m_spectrumBelowRange;
                public IMassSpectrum SpectrumBelowRange
                {
                    get { return m_spectrumBelowRange; }
                    set { m_spectrumBelowRange = value; }
                }

                private IList<FilteredPeakInfo> m_peaksRemoved;
                public IList<FilteredPeakInfo> PeaksRemoved
                {
                    get { return m_peaksRemoved; }
                    set { m_peaksRemoved = value; }
                }

                private IList<FilteredPeakInfo> m_peaksFlaggedHigh;
                public IList<FilteredPeakInfo> PeaksFlaggedHigh
                {
                    get { return m_peaksFlaggedHigh; }
                    set { m_peaksFlaggedHigh = value; }
                }

                private string m_dataFileName;
                public string DataFileName
                {
                    get { return m_dataFileName; }
                    set { m_dataFileName = value; }
                }

                private double m_ratioThreshold;
                public double RatioThreshold
                {
                    get { return m_ratioThreshold; }
                    set { m_ratioThreshold = value; }
                }

                private string m_cpdName;
                public string CpdName
                {
                    get { return m_cpdName; }
                    set { m_cpdName = value; }
                }

                private IonPolarity m_polarity;
                public IonPolarity Polarity
                {
                    get { return m_polarity; }
                    set { m_polarity = value; }
                }


                private double m_precursorIon;
                public double PrecursorIon
                {
                    get { return m_precursorIon; }
                    set { m_precursorIon = value; }
                }

                private string m_metlinId;
                public string MetlinId
                {
                    get { return m_metlinId; }
                    set { m_metlinId = value; }
                }

            }

            //
            // FilteredPeakInfo encapsulates the information relevent to the
            // creation of peak spectra based on ratio subtraction.
            //
            private class FilteredPeakInfo
            {
                /// <summary>
                /// Pairs one peak of the inside-region spectrum with its nearest outside-region
                /// peak and their normalised heights.
                /// </summary>
                private IPeak m_peakFromHiAbund;
                public IPeak PeakFromHiAbund
                {
                    get { return m_peakFromHiAbund; }
                    set { m_peakFromHiAbund = value; }
                }

                private double ratioBtwLoHi;

                public double RatioBtwLoHi
                {
                    get { return ratioBtwLoHi; }
                    set { ratioBtwLoHi = value; }
                }

                private IPeak m_peakFromLoAbund;
                public IPeak PeakFromLoAbund
                {
                    get { return m_peakFromLoAbund; }
                    set { m_peakFromLoAbund = value; }
                }

                private double m_ratioFromHiAbund = 0.0;
                public double RatioFromHiAbund
                {
                    get { return m_ratioFromHiAbund; }
                    set { m_ratioFromHiAbund = value; }
                }

                private double m_ratioFromLoAbund = 0.0;
                public double RatioFromLoAbund
                {
                    get { return m_ratioFromLoAbund; }
                    set { m_ratioFromLoAbund = value; }
                }

                private double m_ratioDifference;
                public double RatioDifference
                {
                    get { return m_ratioDifference; }
                    set { m_ratioDifference = value; }
                }

            }

            //
            // Hard-coded settings
            //
            private const double _ratioThreshold = 20.0;
            /// <summary>
            /// Read once, by the static constructor.
            /// </summary>
            private static string _mappingFile = @"C:\Temp\Agilent_out.bsv";

            //
            static LibSpectraProcessing()
            {

                //
                // Load mapping file if it exists
                //
                _fileToMetlinMap = new Hashtable();
                // Runs once, on first use of the class. A missing file throws, which the runtime
                // reports as a TypeInitializationException, and the class then stays unusable for
                // later calls.
                if (File.Exists(_mappingFile))
                {
                    using (TextReader tr = new StreamReader(_mappingFile))
                    {
                        string line;
                        const char delim = '|';
                        while ((line = tr.ReadLine()) != null)
                        {
                            // A line must give exactly two '|'-separated fields once empty ones
                            // are dropped; any other line is written to the console and skipped.
                            // The key is the second field and the value the first field up to its
                            // first '.', e.g. "abc.d|42" maps 42 to abc. A first field without a
                            // '.' or starting with one is dropped, and the first entry for a key
                            // wins.
                            string[] fields = line.Split(new char[] { delim }, StringSplitOptions.RemoveEmptyEntries);
                            if (fields.Length == 2)
                            {
                                const char suffix = '.';
                                string filePath = fields[0].Trim();
                                string metlinId = fields[1].Trim();
                                int pos = filePath.IndexOf(suffix, 0);
                                if (pos > 0)
                                {
                                    string metlinFileName = filePath.Substring(0, pos);
                                    if (!_fileToMetlinMap.ContainsKey(metlinId))
                                    {
                                        _fileToMetlinMap.Add(metlinId, metlinFileName);
                                    }
                                }
                            }
                            else
                            {
                                Console.WriteLine("Invalid format: " + line);
                            }
                        }
                    }
                }
                else
                {
                    throw (new ApplicationException("Missing .d->METLIN_ID mapping file: " + _mappingFile));
                }
            }

            //
            // Process the data
            //
            public void ProcessSpectrum(IDataAccess dataAccess, ICpdResult cpdResult, ICreateFXDataList m_fxDataCoreListCreator)
            {

                //
                // Determine which CIDs to use
                //
                ICoreList<double> collisionEnergies = dataAccess.FileInformation.MSScanFileInformation.CollisionEnergies;
                // A 0.0 energy is removed and the array sized one smaller, so each remaining
                // energy gets a result at the same index. The compound's m/z comes from the first
                // result, so the file needs at least one non-zero energy.
                ProcessedResult[] processedResults;
                if (collisionEnergies.Contains(0.0))
                {
                    // Remove the 0.0 collision energy
                    processedResults = new ProcessedResult[collisionEnergies.Count - 1];
                    collisionEnergies.Remove(0.0);
                }
                else
                {
                    processedResults = new ProcessedResult[collisionEnergies.Count];
                }
                for (int cidIndex = 0; cidIndex < collisionEnergies.Count; cidIndex++)
                {
                    if (collisionEnergies[cidIndex] != 0.0)
                    {
                        processedResults[cidIndex] = GetResultSpectra(dataAccess, collisionEnergies[cidIndex]);
                    }
                }

                //
                // Create the name for the compound
                //
                // Assume only 1 mz available
                ICompound iCpd = new Compound();
                SetCompoundDetails(iCpd, dataAccess.DataFileName);
                iCpd.IonPolarity = dataAccess.FileInformation.MSScanFileInformation.IonPolarity;
                iCpd.CompoundNumber = 1;     // For compatibility with Metlin
                // The precursor m/z is the start of the first result's first m/z-of-interest
                // range; the reference mass is one less, e.g. 301.1 gives 300.1.
                iCpd.SignificantIonMz = processedResults[0].CleanedSpectrum.Description.MSDetails.MZOfInterest[0].Start;
                iCpd.ReferenceMass = iCpd.SignificantIonMz - 1.0;
                cpdResult.Compound = iCpd;

                ICoreList<IFXData> fxDataList = null;
                if (m_fxDataCoreListCreator != null)
                {
                    fxDataList = m_fxDataCoreListCreator.CreateFXCoreList();
                }
                else
                {
                    fxDataList = new CoreList<IFXData>();
                }
                cpdResult.FxDataList = fxDataList;
                // Spectra are added in the file's energy order.
                for (int i = 0; i < processedResults.Length; i++)
                {
                    cpdResult.FxDataList.Add(processedResults[i].CleanedSpectrum);
                }
            }

            //
            // Create FilteredPeakInfo with all parameters
            //
            private FilteredPeakInfo CreateFilteredPeakInfo (IPeak hiSpecPeak, IPeak loSpecPeak, double ratioHiSpec,
                                                             double ratioLoSpec, double finalRatio)
            {
                FilteredPeakInfo peakInfo = new FilteredPeakInfo();
                peakInfo.PeakFromHiAbund = hiSpecPeak;
                peakInfo.PeakFromLoAbund = loSpecPeak;
                peakInfo.RatioFromHiAbund = ratioHiSpec;
                peakInfo.RatioFromLoAbund = ratioLoSpec;
                peakInfo.RatioBtwLoHi = finalRatio;
                return (peakInfo);
            }

            //
            // Retain a list of Id's
            //
            private static Hashtable _fileToMetlinMap;

            //
            // Fill in details of compound if possible
            //
            private void SetCompoundDetails(ICompound iCpd, string fullPathFileName)
            {
                // Only the file-name part of the path is looked up; without a match the identifier
                // is set empty and a trace line is written.
                string fileName = Path.GetFileName(fullPathFileName);

                // For now see if there is a metlin Id
                if (_fileToMetlinMap.ContainsKey(fileName))
                {
                    iCpd.MetlinId = (string)_fileToMetlinMap[fileName];
                }
                else
                {
                    iCpd.MetlinId = String.Empty;
                    Trace.WriteLine("No Metlin ID for " + fileName);
                }
                iCpd.DataFileName = fileName;
                iCpd.CompoundName = fileName;      // Metlin uses the file name as the compound name
                iCpd.AlgorithmName = CpdMiningAlgorithm.ManualMsMs.ToString();
                iCpd.CpdMiningAlgorithm = CpdMiningAlgorithm.ManualMsMs;
            }

            //
            // Create new peak list based on ratio thresholds -- there exists another
            // algorithm that evaluates this information.
            //
            private void FilterPeakList(IMassSpectrum hiSpec, IMassSpectrum loSpec, double peakWindow,
                                        double ratioTolerance, out IList<FilteredPeakInfo> peakRemoved,
                                        out IList<FilteredPeakInfo> peakFlaggedHigh)
            {

                // Both output lists are always created, so callers receive empty lists when either
                // spectrum has no peaks, and the spectrum's peaks stay unchanged in that case.
                peakRemoved = new List<FilteredPeakInfo>();
                peakFlaggedHigh = new List<FilteredPeakInfo>();

                if (hiSpec == null || hiSpec.PeakList.Count == 0)
                {
                    return;
                }
                if (loSpec == null || loSpec.PeakList.Count == 0)
                {
                    return;
                }

                IMsPeakList hiPeakList = hiSpec.PeakList as IMsPeakList;
                IMsPeakList loPeakList = loSpec.PeakList as IMsPeakList;

                //
                // Identify the base peak (for each spectra) to be used for normalizing the peak heights
                //
                double[] hiPeakMzs = new double[hiPeakList.Count];
                double[] hiPeakHts = new double[hiPeakList.Count];
                // The tallest inside peak normalises inside heights; on a tie the earliest peak
                // stays.
                int basePeakIndex = 0;
                double maxHeightHi = hiPeakList[0].Height;
                for (int i = 0; i < hiPeakList.Count; i++)
                {
                    IPeak peak = hiPeakList[i];
                    hiPeakMzs[i] = peak.CenterX;
                    hiPeakHts[i] = peak.Height;
                    if (maxHeightHi < hiPeakHts[i])
                    {
                        basePeakIndex = i;
                        maxHeightHi = hiPeakHts[i];
                    }
                }

                //
                // Find the base peak which lies within the range defined by the
                // precursor and the smallest mz (within deltaMz) in the lo spec.
                //
                double hiX = hiPeakMzs[basePeakIndex];
                // Looks in the outside spectrum for the peak nearest the inside base peak within
                // ±peakWindow; its height normalises outside heights, and index 0 is used when no
                // peak qualifies.
                double trueMaxDistance = hiX + peakWindow;
                double falseMinDistance = hiX - peakWindow;

                double[] loPeakMzs = new double[loPeakList.Count];
                double[] loPeakHts = new double[loPeakList.Count];
                int loIndexOfBasePeakInRange = 0;
                double distance = Math.Abs(loPeakMzs[0] - hiX);
                double loX;
                for (int i = 0; i < loPeakList.Count; i++)
                {
                    IPeak peak = loPeakList[i];
                    loPeakMzs[i] = peak.CenterX;
                    loPeakHts[i] = peak.Height;
                    loX = loPeakMzs[i];
                    //
                    // Use inequalities to handle the case when the tolerance ranges overlap.
                    //
                    if (falseMinDistance <= loX && loX <= trueMaxDistance)
                    {
                        double currDistance = Math.Abs(loX - hiX);
                        if (currDistance < distance)
                        {
                            distance = currDistance;
                            loIndexOfBasePeakInRange = i;
                        }
                    }
                }

                //
                // Initialize the ratioFromLoAbund using the base peak in lo spec.
                //
                double maxHeightLo = loPeakHts[loIndexOfBasePeakInRange];

                // Create a tuple with the peak mz, the ratios from hi abundance, the ratio from
                // the lo abundance.  With this technique we only extract peaks in the lo spec.
                // and ignore those in the hi spec.
                double ratioToLoPeak = -1.0;
                IList<double> goodPeakMz = new List<double>();
                IList<double> goodPeakHt = new List<double>();
                int startLoIndex = 0;

                //
                // Evaluate each peak in hi spec against the peaks in lo spec.  It is
                // based on the assumption that the peaks are sorted in ascending order ...
                //
                int iHi = 0;
                // Both lists are walked once in ascending m/z order; startLoIndex only moves
                // forward, so an outside peak may pair with several inside peaks, but outside
                // peaks left behind are never revisited.
                for (; iHi < hiPeakMzs.Length; iHi++)
                {
                    double hiMz = hiPeakMzs[iHi];
                    double hiHt = hiPeakHts[iHi];
                    // The inside peak's height as a fraction of the inside base peak.
                    ratioToLoPeak = hiHt / maxHeightHi;

                    falseMinDistance = hiMz - peakWindow;
                    trueMaxDistance = hiMz + peakWindow;

                    //
                    // Find lo spec peaks that are within the search window ...
                    //
                    for (; startLoIndex < loPeakMzs.Length; startLoIndex++)
                    {

                        //
                        // This is within bounds, check for better match ...
                        if (falseMinDistance <= loPeakMzs[startLoIndex] && loPeakMzs[startLoIndex] <= trueMaxDistance)
                        {

                            //
                            // First peak is bound to be closest in mz...
                            //
                            distance = Math.Abs(hiMz - loPeakMzs[startLoIndex]);

                            //
                            // Increment current index to see if second peak is better match ...
                            //
                            for (int nextLoIndex = startLoIndex + 1; nextLoIndex < loPeakMzs.Length; nextLoIndex++)
                            {

                                // exit if no longer in range
                                if (falseMinDistance > loPeakMzs[nextLoIndex] || loPeakMzs[nextLoIndex] > trueMaxDistance)
                                {
                                    // In-window outside peaks are scanned forward while they come
                                    // closer to hiMz; the first that is farther away or outside
                                    // the window ends the search.
                                    break;
                                }
                                double tmpDist = Math.Abs(loPeakMzs[nextLoIndex] - hiMz);
                                if (tmpDist >= distance)
                                {
                                    break;
                                }

                                //
                                // Better match, mark as current
                                //
                                distance = tmpDist;
                                startLoIndex = nextLoIndex;
                            }
                            // Evaluate the two matched peaks for ratio and goodness and trace
                            double ratioToHiPeak = loPeakHts[startLoIndex] / maxHeightLo;
                            // The quotient divides the outside peak's normalised height by the
                            // inside one's. Example: inside 500 of base 1000 gives 0.5, outside
                            // 300 of base 600 gives 0.5, and 1.0 is within the tolerance of 20, so
                            // the peak is kept and, being above zero, flagged; a quotient above 20
                            // sends it to peakRemoved.
                            double ratioDifference = ratioToHiPeak / ratioToLoPeak;
                            FilteredPeakInfo peakInfo = CreateFilteredPeakInfo(hiPeakList[iHi],
                                                                               loPeakList[startLoIndex], ratioToLoPeak,
                                                                               ratioToHiPeak, ratioDifference);

                            // Assume the ratio is in tolerance
                            if (ratioDifference <= ratioTolerance)
                            {
                                {
                                    goodPeakMz.Add(hiMz);
                                    goodPeakHt.Add(hiHt);
                                    // A quotient of zero means the matched outside peak has zero
                                    // height; the peak is kept without a flag.
                                    if (ratioDifference == 0.0)
                                    { // if ratio equal zero then we must have matched high spec to low spec peak
                                        break;
                                    }
                                    if (ratioDifference > 0.0)
                                    {
                                        peakFlaggedHigh.Add(peakInfo);
                                    }
                                    break;
                                }
                            }
                            else
                            {
                                peakRemoved.Add(peakInfo);
                                break;
                            }
                        }
                        else
                        {
                            //
                            // Peaks not in range and hi mz is smaller than mz within window.
                            //
                            if (loPeakMzs[startLoIndex] > trueMaxDistance)
                            {
                                // The next outside peak lies past the window, so this inside peak
                                // has no match and is kept as it is.
                                goodPeakMz.Add(hiMz);
                                goodPeakHt.Add(hiHt);
                                break;
                            }
                        }
                    } // end for loopLoIndex
                    // Running out of outside peaks ends the matching; the current and all later
                    // inside peaks are kept by the loop below.
                    if (startLoIndex == loPeakMzs.Length)
                    {
                        break;
                    }
                } // end for iHi

                //
                // Include any remaining peaks
                //
                while (iHi < hiPeakMzs.Length)
                {
                    goodPeakMz.Add(hiPeakMzs[iHi]);
                    goodPeakHt.Add(hiPeakHts[iHi]);
                    iHi++;
                }

                // assign peaks to hispec
                // the peak list type, default precisionType.
                IList<IUnitsAndPrecision> mzArrayInfo = new List<IUnitsAndPrecision>();
                // The new peak list is rebuilt from the kept m/z and heights only; other
                // attributes of the original peaks are not carried over.
                mzArrayInfo.Add(new DvTypeAndUnits(DataValueType.SingleFloat, DataUnit.AbsoluteMass));
                mzArrayInfo.Add(new DvTypeAndUnits(DataValueType.Segmented, DataUnit.Segmented));

                IMsPeakList goodPeaks = new MsPeakList<MsPeak>(mzArrayInfo);
                for (int i = 0; i < goodPeakMz.Count; i++)
                {
                    IMsPeak peak = new MsPeak(mzArrayInfo);
                    peak.CenterX = goodPeakMz[i];
                    peak.Height = goodPeakHt[i];
                    peak.MaxY = goodPeakHt[i];
                    goodPeaks.Add(peak);
                }

                // The spectrum's own peak list is replaced, which is why GetResultSpectra passes a
                // clone.
                hiSpec.PeakList = goodPeaks;
            }


            //
            // This routine takes as a default the overall read parameters for find spectra.
            // If you want to provide limit and peak parameters, then use a modified version
            // of this routine
            //
            private void FindPeaks2(IMassSpectrum spec, IFindPeaks peakFinder, IFindPeaksParameters peakFinderParams)
            {
                IPeakList pl = null;
                // Peaks found with the given settings replace the spectrum's peak list.
                peakFinder.FindPeaks(spec, peakFinderParams, ref pl);
                spec.PeakList = pl;
            }

            //
            // Extract a spectrum for the given collision energy
            //
            private IMassSpectrum ExtractSpectrum(IDataAccess dataAccess, IPSetExtractSpectrum specFilter, double cid)
            {

                // Setup a Collision Energy Range to retrieve from the filter
                specFilter.CollisionEnergy = new MinMaxRange(cid, cid);

                // Exactly one spectrum is expected; any other count throws with the energy in the
                // message. The energy filter stays set on the shared request for the next read.
                ISpectrum[] rawSpecArray = dataAccess.ReadSpectrum(specFilter);

                if (rawSpecArray.Length != 1)
                {
                    throw new ApplicationException("Unable to auto-compute spectrum for CID=" + cid);
                }

                return rawSpecArray[0] as IMassSpectrum;
            }

            //
            // Find the scan bounds of the most intense group of signals
            //
            private void FindBounds(IChromatogram tic, out int f1, out int f2)
            {
                // Both stay -1 when no point exceeds the threshold, which GetResultSpectra turns
                // into an error.
                f1 = -1;
                f2 = -1;

                IFXArrayStore arrStore = tic.XYStore as IFXArrayStore;
                double[] xArray = arrStore.GetXArray();
                float[] yArray = arrStore.GetYArray();
                int yCount = xArray.Length;

                int yMaxIndex = tic.XYStore.YMaxIndex;
                int yMinIndex = tic.XYStore.YMinIndex;

                double yMax = tic.XYStore.GetY(yMaxIndex);
                // These give the threshold below, 20 percent of the way from lowest to highest
                // point; e.g. min 0 and max 10 give 2.
                double yMin = tic.XYStore.GetY(yMinIndex);

                //
                // Extract CE spectrum from 20% above noise above tallest peak,
                // for the tallest group of signals with noise between
                //
                double yThresh = yMin + ((yMax - yMin) * 0.2);

                int i = 0;

                IList<int> tmpf1 = new List<int>();
                IList<int> tmpf2 = new List<int>();

                // Splits the trace into runs above the threshold: a run starts at the first point
                // above it and ends at the next point below it. Example: 0, 5, 10, 3, 0 with
                // threshold 2 gives one run from index 1 to index 4.
                while (i < yArray.Length)
                {
                    //
                    // Decreasing from a peak...
                    //
                    while (i < yArray.Length)
                    {
                        if (yArray[i] > yThresh)
                        {
                            tmpf1.Add(i);
                            break;
                        }
                        i++;
                    }

                    //
                    // Increasing to next peak...
                    //
                    i++;
                    for (; i < yArray.Length; i++)
                    {
                        if (yArray[i] < yThresh)
                        {
                            tmpf2.Add(i);
                            break;
                        }
                    }

                    i++;
                }

                // Need the first f1 if no end condition
                if (tmpf1.Count == 1 && tmpf2.Count == 0)
                {
                    // A single run still above the threshold at the last point ends at the last
                    // index; with several runs, a final unclosed one is ignored because only
                    // matched start and end pairs are scanned.
                    tmpf2.Add(yArray.Length - 1);
                }


                //
                // Now take the last peak ...
                //
                double maxintensity = Double.MinValue;

                // Scans runs from last to first and keeps the one with the highest point; on a tie
                // the later run stays.
                for (i = tmpf2.Count - 1; i >= 0; i--)
                {
                    int cf1 = tmpf1[i];
                    int cf2 = tmpf2[i];
                    int maxIdx = cf1;
                    for (int k = cf1 + 1; k <= cf2; k++) if (yArray[k] > yArray[maxIdx]) maxIdx = k;
                    if (yArray[maxIdx] > maxintensity)
                    {
                        maxintensity = yArray[maxIdx];
                        f1 = cf1;
                        f2 = cf2;
                    }
                }
            }

            //
            // Returns the Result list collection. It is allowed to be null.
            //
            private ProcessedResult GetResultSpectra(IDataAccess dataAccess, double collisionEnergy)
            {
                // For one energy: finds the most intense TIC region, averages MS/MS spectra inside
                // and outside it, finds peaks in both, and keeps the inside peaks unless their
                // matched outside peak's normalised height exceeds 20 times theirs.
                string fileName = dataAccess.DataFileName;

                //
                // Extract chromatogram ...
                //
                IPSetExtractChrom extractChromPSet = new PSetExtractChrom();
                extractChromPSet.ChromatogramType = ChromType.TargetedMsMs;
                extractChromPSet.MSLevelFilter = MSLevel.MS;
                // A cycle-summed MS-level TIC locates the main elution region.
                extractChromPSet.DoCycleSum = true;
                IChromatogram[] chromArray = dataAccess.ReadChromatogram(extractChromPSet);
                if (chromArray.Length != 1)
                {
                    throw (new ApplicationException("Expecting 1 TIC returned, but got " + chromArray.Length));
                }

                IChromatogram tic = chromArray[0];

                //
                // For now we are computing the partial/average spectrum based only on M+X precursor ion.
                // But the FIndBounds function can compute up to 49 spectra given a certain threshold for
                // peak intensities.
                //
                int f1, f2;
                FindBounds(tic, out f1, out f2);

                // f2 not above f1 covers both no region found and a one-point region.
                if (f2 <= f1)
                {
                    throw (new ApplicationException("Unable to find bounding scans automatically"));
                }

                //
                // Extract spectrum
                //
                IPSetExtractSpectrum extractSpectrumPSet = new PSetExtractSpectrum();
                extractSpectrumPSet.AverageSpectrum = true;
                extractSpectrumPSet.MSLevelFilter = MSLevel.MSMS;
                extractSpectrumPSet.SpectrumType = SpecType.FullScan;
                extractSpectrumPSet.ExtractByCycle = false;

                IUnitsAndPrecision xUnitsAndPrecision = tic.XUnitsAndPrecision;
                // Inside range from the x at f1 to the x at f2, in the TIC's own units.
                IRange newScanRange = new MinMaxRange(tic.XYStore.GetX(f1), tic.XYStore.GetX(f2));
                newScanRange.DataUnit = xUnitsAndPrecision.DataUnit;
                newScanRange.DataValueType = xUnitsAndPrecision.DataValueType;

                RangeCollection scanRangeList = new RangeCollection();
                scanRangeList.InitializeUnitsAndPrecision(xUnitsAndPrecision.DataUnit,
                                                          xUnitsAndPrecision.DataValueType,
                                                          xUnitsAndPrecision.PrecisionType,
                                                          xUnitsAndPrecision.PrecisionDigits);
                scanRangeList.Add(newScanRange);
                extractSpectrumPSet.ScanRange = scanRangeList;

                //
                // Extract the spectra
                //
                IMassSpectrum aboveRangeSpec = ExtractSpectrum(dataAccess, extractSpectrumPSet, collisionEnergy);

                //
                // Hard code two ranges extract spectra before and after range...
                //
                scanRangeList.Clear();
                // Outside ranges run from 0 to the point before f1 and from the point after f2 to
                // the last point; each is left out when the region touches that end, so there are
                // at most two.
                if (f1 > 0)
                {
                    newScanRange = new MinMaxRange(0.0, tic.XYStore.GetX(f1 - 1));
                    newScanRange.DataUnit = xUnitsAndPrecision.DataUnit;
                    newScanRange.DataValueType = xUnitsAndPrecision.DataValueType;
                    scanRangeList.Add(newScanRange);
                }
                if (f2 < (tic.XYStore.Count - 1))
                {
                    newScanRange = new MinMaxRange(tic.XYStore.GetX(f2 + 1), tic.XYStore.GetX(tic.XYStore.Count - 1));
                    newScanRange.DataUnit = xUnitsAndPrecision.DataUnit;
                    newScanRange.DataValueType = xUnitsAndPrecision.DataValueType;
                    scanRangeList.Add(newScanRange);
                }
                extractSpectrumPSet.ScanRange = scanRangeList;
                IMassSpectrum belowRangeSpec = ExtractSpectrum(dataAccess, extractSpectrumPSet, collisionEnergy);

                //
                // Find peaks
                //
                IFindPeaks localFindPeaksAlgo = new FindPeaksMS();
                FindPeaksMSParameters peakParams = new FindPeaksMSParameters();
                peakParams.TOFParameters = new PSetTofPeakFinder();
                IPSetPeakFilter msPeakFilter = new PSetMSPeakFilter();
                // One parameter object serves both searches: the first uses absolute 100 and 0.1
                // percent, then the percent becomes 0.05 and the filter type height for the
                // second, so the call order matters.
                msPeakFilter.PeakHeightAbsThreshold = 100;
                msPeakFilter.PeakHeightPctThreshold = 0.1;
                msPeakFilter.FilterOnHeight = true;
                peakParams.PeakFilterParameters = msPeakFilter;
                peakParams.ChargeStateParameters = new PSetChargeStateAssignment(); ;
                IFindPeaksParameters localFindPeaksParams = peakParams;

                FindPeaks2(aboveRangeSpec, localFindPeaksAlgo, localFindPeaksParams);
                msPeakFilter.PeakHeightPctThreshold = 0.05;
                msPeakFilter.PeakFilter = PeakFilterType.Height;
                FindPeaks2(belowRangeSpec, localFindPeaksAlgo, localFindPeaksParams);

                //
                // Compute the ratio to the same tolerance used in MassSwings
                //
                IMassSpectrum loCloneSpec = aboveRangeSpec.Clone();
                // Peaks within 0.00301 m/z of each other are treated as the same ion.
                double deltaMZ = 0.00301;
                IList<FilteredPeakInfo> peakRemoved;
                IList<FilteredPeakInfo> peakFlaggedHigh;
                // The inside spectrum's clone is filtered against the outside one, leaving the
                // unfiltered spectrum stored as SpectrumAboveRange.
                FilterPeakList(loCloneSpec, belowRangeSpec, deltaMZ, _ratioThreshold, out peakRemoved, out peakFlaggedHigh);

                ProcessedResult processedResults = new ProcessedResult();
                processedResults.DataFileName = fileName;
                processedResults.PrecursorIon = loCloneSpec.Description.MSDetails.MZOfInterest[0].Start; // there is only one precursor ion
                processedResults.Polarity = loCloneSpec.Description.MSDetails.IonPolarity;
                processedResults.CollisionEnergy = collisionEnergy;
                processedResults.RatioThreshold = _ratioThreshold;
                processedResults.SpectrumAboveRange = aboveRangeSpec;
                processedResults.SpectrumBelowRange = belowRangeSpec;
                // The cleaned spectrum is built from the filtered clone's peak list.
                processedResults.CleanedSpectrum = MassSpectrum.ReplaceXyDataWithPeakList(loCloneSpec);
                processedResults.PeaksFlaggedHigh = peakFlaggedHigh;
                processedResults.PeaksRemoved = peakRemoved;

                return (processedResults);
            }


        }    // LibSpectraProcessing
    }
}
