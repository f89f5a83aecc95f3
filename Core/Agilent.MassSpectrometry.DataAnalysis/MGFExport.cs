/*
 * Writes MS/MS spectra as MGF text blocks, one BEGIN IONS … END IONS block per spectrum, to a
 * shared StreamWriter. Spectra come from one of three sources: every retention time of the data
 * file's MS/MS total-ion chromatogram, data items queried from the application state that belong
 * to the data file, or an array passed in by the caller. Each spectrum goes through WriteScanData.
 * That method fills the shared m_MZArray/m_CountsArray pair, either by peak finding or by
 * filtering stored peaks down to at most 10000. WriteMGFFile then prints the block from those
 * arrays. Callers must set the charge-state, peak-filter, TOF and export-content parameter sets
 * (and AppState for item export) before calling an ExportToMGF overload; the loops report progress
 * from 10 to about 100 and stop when the cancel indicator is set.
 */
using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class MGFExport provides the following functionality:
    /// 1) Exports the MS/MS spectra of a data file into a MGF file
    /// 
    /// Class features:
    /// 1) Unamnaged Resource: No
    /// 2) IDisposable Pattern implementation: No
    /// </summary>
    public class MGFExport : IInterruptAlgorithm
    {
        /// <summary>
        /// One peak finder instance is reused for every spectrum that needs profile-to-peak
        /// conversion or deisotoping.
        /// </summary>
        private IFindPeaks m_PeakFinder = new FindPeaksMS();
        private string m_InputFileName;
        private string m_OutputFileName;
        /// <summary>
        /// Set only by the OutputFileName setter; while false, ExportToMGF derives the output name
        /// from the input name instead of validating a given path.
        /// </summary>
        bool m_IsOutputPathSet;
        /// <summary>
        /// Literal pieces of each MGF block and of its TITLE line, kept per instance and
        /// concatenated by WriteMGFFile.
        /// </summary>
        string BEGIN_IONS = Convert.ToString("BEGIN IONS", CultureInfo.InvariantCulture);
        string END_IONS = Convert.ToString("END IONS", CultureInfo.InvariantCulture);
        string PEPMASS = Convert.ToString("PEPMASS=", CultureInfo.InvariantCulture);
        string CHARGE = Convert.ToString("CHARGE=", CultureInfo.InvariantCulture);
        string TITLE = Convert.ToString("TITLE=", CultureInfo.InvariantCulture);
        string RTINSECONDS = Convert.ToString("RTINSECONDS=", CultureInfo.InvariantCulture);
        string COMMA = Convert.ToString(", ", CultureInfo.InvariantCulture);
        string AT = Convert.ToString(" at ", CultureInfo.InvariantCulture);
        string PLUS = Convert.ToString("+", CultureInfo.InvariantCulture);
        string MINUS = Convert.ToString("-", CultureInfo.InvariantCulture);
        string MINS =Convert.ToString(" mins ", CultureInfo.InvariantCulture);
        string TAB = Convert.ToString("\t", CultureInfo.InvariantCulture);
        string SPACE = Convert.ToString(" ", CultureInfo.InvariantCulture);
        string MSMSOF = Convert.ToString("MS/MS of ", CultureInfo.InvariantCulture);
        string ZERO = Convert.ToString("0", CultureInfo.InvariantCulture);
        string MGF_FILE = Convert.ToString(".mgf", CultureInfo.InvariantCulture);
        string D_FILE = Convert.ToString(".d", CultureInfo.InvariantCulture);
        /// <summary>
        /// The writer every block goes to; an ExportToMGF overload must assign it before anything
        /// is written, and only the parameterless overload closes the writer it creates.
        /// </summary>
        private StreamWriter m_swMgf;
        IDataAccess m_dataAccess;
        PSetChargeStateAssignment m_psetChargeStateAssignment;
        PSetMSPeakFilter m_psetMSPeakFilter;
        PSetTofPeakFinder m_psetTofPeakFinder;
        /// <summary>
        /// Per-spectrum scratch pair filled by WriteScanData and read by WriteMGFFile; element i of
        /// each array is one peak's m/z and height, and both are replaced for every spectrum.
        /// </summary>
        double[] m_MZArray = null;
        float[] m_CountsArray = null;
        /// <summary>
        /// Stays null until a caller sets it or an export loop creates one with Cancel false.
        /// </summary>
        CancelIndicator m_CancelIndicator = null;
        PSetExportContent m_psetExportContent = null;
        IAppState m_appState = null;
        /// <summary>
        /// Set only by the spectra-array overload, and it stays set for later exports on the same
        /// instance.
        /// </summary>
        bool m_WriteWithoutPrecursor = false;

        public MGFExport()
        {
            // Empty names plus a cleared flag mean ExportToMGF builds the output name from
            // InputFileName unless OutputFileName is assigned.
            m_InputFileName = string.Empty;
            m_OutputFileName = string.Empty;
            m_IsOutputPathSet = false;
        }

        /// <summary>
        /// Rejects paths with a doubled separator, any forward slash, a leading separator, or a
        /// drive prefix not followed by a separator; a path that passes is returned in fullPath
        /// after normalization.
        /// </summary>
        private bool ValidatePath(string pathString, out string fullPath, out string errorMessage)
        {
            bool bValidPath = true;
            fullPath = pathString;
            bool bIsRelative = true;
            errorMessage = string.Empty;

            try
            {
                //Under File system of windows, '\' and '/' are both used as path separator.
                //Windows API is able to recognize both separators both.
                //Ref.  'On Windows systems, DirectorySeparatorChar is a backslash ('\'),
                //whereas on UNIX systems, it is a forward slash ('/')'
                if (pathString.Contains(new string(Path.DirectorySeparatorChar, 2))
                    || pathString.Contains(@"//")//invalid path by .Net API, although OS accepts it.
                    )
                {
                    bValidPath = false;
                }
                else if (pathString.Contains(@"/"))// "/": illegal separator, when not on Unix, although .Net API accepts "/" as valid separator char
                {
                    bValidPath = false;
                }
                else if (pathString[0].Equals(Path.DirectorySeparatorChar))
                {//Cannot begin with a single seperator, the absolute path should not be relative to drive
                    bValidPath = false;
                }
                else if (pathString.Length >= 3)
                {
                    // The first two characters are compared, ignoring case, with each logical
                    // drive; for example "D:out.mgf" is rejected when a D: drive exists, while
                    // "D:\out.mgf" passes.
                    string[] drives = Directory.GetLogicalDrives();
                    foreach (string drive in drives)
                    {
                        //illegal path begin with "X:a"
                        if ((string.Compare(pathString.Substring(0, 2), drive.Substring(0, 2), true, CultureInfo.InvariantCulture) == 0)
                            && (pathString[2] != Path.DirectorySeparatorChar)
                            )
                        {
                            bValidPath = false;
                            break;
                        }
                    }
                }

                if (bValidPath && !Path.IsPathRooted(pathString))
                {   /*pathString only doesn't include Drive info
                     try to be compatible for CSharpChemStation derivation*/
                    bIsRelative = true;
                }
                if (bValidPath)
                {//Normalize it
                    // bIsRelative starts true, so every valid path, rooted or not, goes through
                    // Path.GetFullPath; a relative one is resolved against the process's current
                    // directory.
                    if (bIsRelative)
                    {
                        fullPath = Path.GetFullPath(pathString);
                    }
                }
            }
            catch
            {
                // Any exception from the checks or from GetFullPath counts as an invalid path
                // rather than reaching the caller.
                bValidPath = false;
            }

            if (!bValidPath && string.IsNullOrEmpty(errorMessage))
            {
                // None of the checks above set a message of their own, so every failure reports
                // the same resource text.
                errorMessage = BaseUtilities.GetResourceString("InvalidInputFile", true);
            }

            return bValidPath;
        }

        private IPeakList ConvertThresholdSpectumToPeakSpectrumFormat(IMassSpectrum spectrum)
        {
            // Builds peak-finding parameters from the three parameter sets and returns the peak
            // list the finder writes into convertedPeakSpectrum.
            IFXData dataObj = spectrum as IFXData;
            IPeakList convertedPeakSpectrum = null;
            FindPeaksMSParameters peakParameters = new FindPeaksMSParameters();
            peakParameters.ChargeStateParameters = m_psetChargeStateAssignment;
            if (!m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakFilterArrayDimensionLimit))
            {
                // Works on a clone so that adding the dimension limit does not change the filter
                // set the caller passed in.
                PSetMSPeakFilter psetMsPeakFilter = m_psetMSPeakFilter.Clone() as PSetMSPeakFilter;
                psetMsPeakFilter.PeakFilter = psetMsPeakFilter.PeakFilter| PeakFilterType.PeakFilterArrayDimensionLimit;
                // Caps converted spectra at 10000 peaks when the caller set no limit, the same cap
                // WriteScanData applies to stored peak data.
                psetMsPeakFilter.MaximumPeakCount = 10000;
                peakParameters.PeakFilterParameters = psetMsPeakFilter;
            }
            else
            {
                peakParameters.PeakFilterParameters = m_psetMSPeakFilter;
            }
            peakParameters.TOFParameters = m_psetTofPeakFinder;
            m_PeakFinder.FindPeaks(dataObj, peakParameters, ref convertedPeakSpectrum);
            return convertedPeakSpectrum;

        }

        /// <summary>
        /// Reads all scans from the input file,
        /// </summary>
        private void ReadAndExportScanData()
        {
            // Counts spectra actually written; empty spectra are skipped without counting, so they
            // do not advance progress.
            int expotedSpectraCount = 0;
            try
            {
                if (m_CancelIndicator == null)
                {
                    // Created here so the Cancel checks in the loop need no null test; the new
                    // indicator stays on the instance.
                    m_CancelIndicator = new CancelIndicator();
                    m_CancelIndicator.Cancel = false;
                }

                int nCurrentProgress = 0;

                NotifyFunctionProgress(ProgressStage.InitStage, STR_START, nCurrentProgress);

                //Get total Ion choromatogram for given file
                PSetExtractChrom psetExtractChrom = new PSetExtractChrom();
                // A total-ion chromatogram over MS/MS scans only, without cycle summing; its x
                // values become the list of times at which spectra are read.
                psetExtractChrom.ChromatogramType = ChromType.TotalIon;
                psetExtractChrom.DesiredMSStorage = DesiredMSStorageType.ProfileElsePeak;
                psetExtractChrom.MSLevelFilter = MSLevel.MSMS;
                psetExtractChrom.DoCycleSum = false;
                psetExtractChrom.MSScanTypeFilter = MSScanType.All;

                IChromatogram[] chromatogram = ((IReadChromatogram)m_dataAccess).ReadChromatogram(psetExtractChrom);
                // Exactly one chromatogram is expected; any other count ends the export with the
                // "no suitable data" message.
                if (chromatogram.Length != 1 || chromatogram == null)
                {
                    throw new InvalidOperationException(BaseUtilities.GetResourceString("NoSuitableData", true));
                }

                //Build Retention Time ranges to request
                IChromatogram chrom = chromatogram[0];
                // Both casts assume the chromatogram exposes an array store and x-axis units; the
                // units are reused for every spectrum request.
                IFXArrayStore fxArrStore = ((IFXData)chrom).XYStore as IFXArrayStore;
                double[] retentionTimes = fxArrStore.GetXArray();
                IUnitsAndPrecision kUnits = ((IXYData)chrom).XUnitsAndPrecision;
                IBDAMSScanFileInformation msInfo = m_dataAccess.FileInformation.MSScanFileInformation;
 
                //Pset to extract Mass spectrum at given Retention time   
                PSetExtractSpectrum psetExtract = new PSetExtractSpectrum();
                psetExtract.DesiredMSStorage = DesiredMSStorageType.ProfileElsePeak;
                psetExtract.MSLevelFilter = MSLevel.MSMS;
                psetExtract.SpectrumType = SpecType.MassSpectrum;
                psetExtract.ExtractByCycle = false;

                // A chromatogram with no points also ends the export with the same message.
                if (retentionTimes.Length <= 0)
                {
                    throw new InvalidOperationException(BaseUtilities.GetResourceString("NoSuitableData", true));
                }

                // Ten percent is reported once the file is set up; the loop spreads the remaining
                // 90 over the time points.
                nCurrentProgress = 10;
                NotifyFunctionProgress(ProgressStage.InitStage, STR_DONE_INITFILE, nCurrentProgress);

                double unitFactor = 0;

                int uCount = retentionTimes.Length;
                if (uCount >= 1)
                {
                    // For example, with 45 retention times each written spectrum adds 2 percent,
                    // so after 20 spectra progress is 10 + 20 × 2 = 50.
                    unitFactor = 90d / uCount;
                }

                IMassSpectrum spectrumData = null;
                double progress;
                int iProgress;

                foreach (double retTime_rawVal in retentionTimes)
                {
                    double retTime = (double)retTime_rawVal;
                    // A cancel seen before or after the progress report stops the loop, and
                    // nothing further is written.
                    if (m_CancelIndicator.Cancel)
                    {
                        return;
                    }

                    progress = 10 + expotedSpectraCount * unitFactor;
                    // Adding 0.5 before truncation rounds to the nearest percent; an event fires
                    // only when that whole percent rises.
                    iProgress = (int)(progress + 0.5);

                    //display the progress
                    if (iProgress > nCurrentProgress)
                    {
                        nCurrentProgress = iProgress;
                        NotifyFunctionProgress(ProgressStage.MSReadingModelDataStage, STR_EXPORTSPECTRUM, nCurrentProgress);
                    }

                    if (m_CancelIndicator.Cancel)
                    {
                        break;
                    }

                    // A zero-width range centred on the chromatogram time requests the spectrum at
                    // exactly that time.
                    IRange rangeiter = new CenterWidthRange(retTime, 0);
                    rangeiter.DataUnit = kUnits.DataUnit;
                    rangeiter.DataValueType = kUnits.DataValueType;
                    RangeCollection rtRanges = new RangeCollection();
                    // The range collection carries the chromatogram's x units and precision so the
                    // requested time is read in the same units.
                    rtRanges.InitializeUnitsAndPrecision(kUnits.DataUnit, kUnits.DataValueType, kUnits.PrecisionType, kUnits.PrecisionDigits);
                    rtRanges.Add(rangeiter);
                    psetExtract.ScanRange = rtRanges;

                    try
                    {
                        //Read Mass spectrum 
                        ISpectrum[] msSpectrum = ((IReadSpectra)m_dataAccess).ReadSpectrum(psetExtract);

                        // Any result other than exactly one spectrum throws, ending the whole
                        // export rather than skipping that time.
                        if (msSpectrum.Length != 1)
                        {
                            throw new InvalidOperationException();
                        }

                        spectrumData = msSpectrum[0] as IMassSpectrum;;

                        // Null or empty spectra are skipped; the finally block still runs for
                        // them.
                        if (spectrumData == null || spectrumData.Count == 0)
                        {
                            continue;
                        }

                        WriteScanData(spectrumData,retTime);
                        expotedSpectraCount++;

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Releases the spectrum's cached results after each time point, whether it
                        // was written, skipped or threw.
                        if (spectrumData != null)
                        {
                            ((IFXData)spectrumData).ClearResults();
                            spectrumData = null;
                        }
                          
                    }
                }

            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Progress messages, loaded from resources when the instance is constructed.
        /// </summary>
        public string STR_START = BaseUtilities.GetResourceString("Starting", true);
        public string STR_DONE_INITFILE = BaseUtilities.GetResourceString("InitializingFile", true);
        public string STR_DONE_EXPORTINGFILE = BaseUtilities.GetResourceString("DoneExportingFile", true);
        public string STR_EXPORTSPECTRUM = BaseUtilities.GetResourceString("ExportingSpectrumInfo", true);

        /// <summary>
        /// Writes scan info in MGF format to disk
        /// </summary>
        private bool WriteScanData(IMassSpectrum spectrumData, double retentionTime)
        {
            //Get Mass spectrum info
            if (spectrumData == null)
            {
                // A null spectrum is rejected before its description is read.
                throw new ArgumentNullException();
            }
            IMassSpecDescription mspecdesc = spectrumData.Description;
            IMSDetails msDetails = mspecdesc.MSDetails;
            int msStage = (int)msDetails.MSStage;
            MSStorageMode msStorageMode = msDetails.MSStorageMode;

            // Cleared first so each block is built only from this spectrum's peaks.
            m_MZArray = null;
            m_CountsArray = null;
            IPeakList convertedPeakSpectrum = null;

            //convert profile to peak filter depends on profile and deisotope flag
            if (m_psetChargeStateAssignment.Deisotope
                 || spectrumData.Description.MSDetails.MSStorageMode == MSStorageMode.Profile
                )
            {
                // Profile data, or any data when deisotoping is on, goes through peak finding; the
                // resulting peak list then fills the arrays.
                convertedPeakSpectrum = ConvertThresholdSpectumToPeakSpectrumFormat(spectrumData);
                GetXYArraysFromPeakList(convertedPeakSpectrum);
            }
            else//when it is already in peak
            {
                // Data already stored as peaks is copied as is, and any enabled filter is applied
                // to the arrays directly.
                IFXArrayStore fxArrStore = spectrumData.XYStore as IFXArrayStore;
                m_MZArray = fxArrStore.GetXArray();
                m_CountsArray = fxArrStore.GetYArray();
                if (m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakHeightAbsolute)
                    || m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakHeightRelative)
                    || m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakFilterArrayDimensionLimit))
                    {
                    // A disabled filter passes 0 or false, so FilterPeaks gets only the thresholds
                    // the parameter set enables.
                    double heightThreshold = 0;
                    double percentThreshold = 0;
                    bool dimensionLimited = false;
                    int dimensionMaximum = 0;
                    if (m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakHeightAbsolute))
                    {
                        heightThreshold = m_psetMSPeakFilter.PeakHeightAbsThreshold;
                    }
                    if (m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakHeightRelative))
                    {
                        percentThreshold = m_psetMSPeakFilter.PeakHeightPctThreshold;
                    }
                    if (m_psetMSPeakFilter.FilterTypeIsEnabled(PeakFilterType.PeakFilterArrayDimensionLimit))
                    {
                        dimensionLimited = true;
                        dimensionMaximum = (int)m_psetMSPeakFilter.MaximumPeakCount;
                    }
                    // Without a dimension filter, more than 10000 peaks are still capped at 10000.
                    if (m_MZArray.Length > 10000 && !dimensionLimited)
                    {
                        dimensionLimited = true;
                        dimensionMaximum = 10000;
                    }
                    BaseUtilities.FilterPeaks(ref m_MZArray, ref m_CountsArray, heightThreshold, percentThreshold, dimensionLimited, dimensionMaximum);
                }
                else if (m_MZArray.Length > 10000)
                {
                    // No filter is enabled, but more than 10000 points are cut to 10000 with no
                    // height thresholds.
                    BaseUtilities.FilterPeaks(ref m_MZArray, ref m_CountsArray, 0, 0, true, 10000);
                }

            }

            //Write data in mgf format
            return WriteMGFFile(spectrumData, retentionTime);

        }

        private void GetXYArraysFromPeakList(IPeakList list)
        {
            // Copies each peak's centre m/z and height into fresh arrays of the list's length;
            // heights are narrowed to float.
            int nPeakLength = list.Count;
            m_MZArray = new double[list.Count];
            m_CountsArray = new float[list.Count];

            for (int i = 0; i < nPeakLength; i++)
            {
                IPeak pk = list[i];
                m_MZArray[i] = pk.CenterX;
                m_CountsArray[i] = Convert.ToSingle(pk.Height);
            }
        }

      
        private bool WriteMGFFile(IMassSpectrum spectrum, double retentionTime)
        {
            // Builds a text block only when a precursor m/z exists or precursor-less output is
            // allowed, and returns whether a block was written.
            int precursorType = 0;
            string strPrecursorChargeState;
            string strPrecursorMass=string.Empty;
            strPrecursorChargeState = string.Empty;
            RangeCollection rgnCollMZOfInterset = spectrum.Description.MSDetails.MZOfInterest;
            IRange rgn;
            // Each m/z-of-interest range adds its text plus a trailing space, so with no ranges
            // the string stays empty.
            foreach (IRange tmpRgn in rgnCollMZOfInterset)
            {
                rgn = tmpRgn;
                strPrecursorMass += rgn.ExtendedValueString(false, out precursorType); 
                strPrecursorMass += SPACE;
            }
            
            // A spectrum with no precursor m/z writes nothing and returns false (only the
            // highlighted-export path treats false as a failure), unless the spectra of a plot
            // window are written: its block then has no PEPMASS line and no precursor in its title.
            if(string.IsNullOrEmpty(strPrecursorMass) && !m_WriteWithoutPrecursor)
            {
                //skip if the precursor m/z is not available
                return false;
            }

            // The block order is BEGIN IONS, PEPMASS if a precursor exists, CHARGE if the charge
            // is nonzero, TITLE, RTINSECONDS, one line per peak, then END IONS.
            m_swMgf.WriteLine(BEGIN_IONS);
            if (strPrecursorMass.Length > 0)
            {
                m_swMgf.WriteLine(PEPMASS + strPrecursorMass);
            }

            int nPrecursorChargeState;
            nPrecursorChargeState = spectrum.Description.MSDetails.ChargeState;
            // The sign follows the number: a charge of 2 gives "2+", −3 gives "3-", and 0 gives
            // "0".
            if(nPrecursorChargeState>0)
            {//Format: revert output format from Analyst software, followed by sign (i.e. 2+)
                strPrecursorChargeState = nPrecursorChargeState.ToString(CultureInfo.InvariantCulture) + PLUS;
            }
            else if(nPrecursorChargeState < 0)
            { //Format: revert output format from Analyst software (i.e. 1-)
                strPrecursorChargeState = (-nPrecursorChargeState).ToString(CultureInfo.InvariantCulture) + MINUS; 
            }
            else
            {
                strPrecursorChargeState = ZERO;
            }
            // A zero charge writes no CHARGE line, but "0" still ends the precursor text in the
            // title.
            if(strPrecursorChargeState != ZERO)
            {
                m_swMgf.WriteLine(CHARGE + strPrecursorChargeState);
            }
           
            // The title is the input file name, then ", MS/MS of" with the precursor text and
            // charge when a precursor exists, then " at <time> mins "; for example, time 12.5
            // gives " at 12.5 mins ".
            m_swMgf.WriteLine(TITLE + Path.GetFileName(m_InputFileName) 
                                + (strPrecursorMass.Length == 0 ? string.Empty : COMMA
                                + MSMSOF  + strPrecursorMass + strPrecursorChargeState)
                                + AT  + retentionTime.ToString(CultureInfo.InvariantCulture) +MINS);
            // The time is taken as minutes, and multiplying by 60 turns 12.5 into 750.
            m_swMgf.WriteLine(RTINSECONDS + (retentionTime * 60).ToString(CultureInfo.InvariantCulture));

            for (int i = 0; i < m_MZArray.Length; i++)
            {
                // Each peak becomes "m/z<TAB>height" formatted with the invariant culture, so the
                // decimal separator is a period in every locale.
                m_swMgf.WriteLine(m_MZArray[i].ToString(CultureInfo.InvariantCulture) + TAB + m_CountsArray[i].ToString(CultureInfo.InvariantCulture));
            }
            m_swMgf.WriteLine(END_IONS);
            // Flushing after each block pushes completed blocks to the stream before the next
            // spectrum is processed.
            m_swMgf.Flush();
            return true;
        }
        private void ExportHighlightedData(string dataFileName)
        {
            // Goes false when any spectrum is not written; the loop keeps going, and the failure
            // is raised after all items are processed.
            bool res = true;
            try
            {
                if (m_CancelIndicator == null)
                {
                    m_CancelIndicator = new CancelIndicator();
                    m_CancelIndicator.Cancel = false;
                }

                DataItemQueryBuilder query = new DataItemQueryBuilder();
                query.ClearConditions();
                // Queries spectrum items, restricted to highlighted ones when the export-content
                // option asks for that.
                query.AddCondition(DataItemXMLAttrs.DI_ATTR_TYPE, Qualitative.CompareOptions.Equal, ItemType.Spectra);
                if (m_psetExportContent.ExportOnlyHighlighted)
                {
                    query.AddCondition(DataItemXMLAttrs.DI_ATTR_IS_HIGHLIGHTED, Qualitative.CompareOptions.Equal, true);
                }

                IDataItem[] qualItems = m_appState.QueryForDataItems(query);

                double unitFactor = 0;
                int nCurrentProgress = 0;

                nCurrentProgress = 10;
                NotifyFunctionProgress(ProgressStage.InitStage, STR_DONE_INITFILE, nCurrentProgress);

                if (qualItems.Length >= 1)
                {
                    // The 90 percent is divided over all queried items, including items of other
                    // files that the loop skips.
                    unitFactor = 90d / qualItems.Length;
                }

                IMassSpectrum spectrumData = null;

                int expotedSpectraCount = 0;
                double retentionTime = 0;
                double progress;
                int iProgress;
                foreach (IDataItem spectrumItem in qualItems)
                {
                    IDataItem cur = spectrumItem;
                    // Walks up through ParentID lookups until it reaches the item that wraps an
                    // analysis or runs out of parents.
                    while (cur != null && !(cur.InnerDataObject is IAnalysis))
                    {
                        cur = AppState.GetDataItem(cur.ParentID); ;
                    }
                    IAnalysis anal = cur.InnerDataObject as IAnalysis;
                    // Only spectra whose analysis file path equals dataFileName, ignoring case,
                    // are exported.
                    if (anal != null && string.Compare(anal.FilePath, dataFileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        if (m_CancelIndicator.Cancel)
                        {
                            return;
                        }
                        progress = 10 + expotedSpectraCount * unitFactor;
                        iProgress = (int)(progress + 0.5);

						//display the progress
						if (iProgress > nCurrentProgress)
						{
							nCurrentProgress = iProgress;
							NotifyFunctionProgress(ProgressStage.MSReadingModelDataStage, STR_EXPORTSPECTRUM, nCurrentProgress);
						}

                        if (m_CancelIndicator.Cancel)
                        {
                            break;
                        }

                        try
                        {

                            // The item's own object is exported; a null or empty spectrum is
                            // skipped without counting.
                            spectrumData = spectrumItem.InnerDataObject as IMassSpectrum;
                            if (spectrumData == null || spectrumData.Count == 0)
                            {
                                continue;
                            }
                            // The spectrum's retention time is the start of its acquisition time
                            // range.
                            retentionTime = spectrumData.Description.OverallAcqTimeRange.Start;
                            if (!WriteScanData(spectrumData, retentionTime))
                            {
                                // A spectrum without precursor m/z writes nothing but is still
                                // counted for progress.
                                res = false;
                            }
                            expotedSpectraCount++;
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Releases each spectrum's cached results after it is processed.
                            if (spectrumData != null)
                            {
                                ((IFXData)spectrumData).ClearResults();
                                spectrumData = null;
                            }
                        }

                    }

                }

                if (!res)
                {
                    // Raised only after every matching spectrum has been processed, so blocks
                    // already written stay in the stream.
                    throw new InvalidOperationException(BaseUtilities.GetResourceString("SpectraNotExported", true));
                }
            }
            catch (Exception)
            {
                
                throw;
            }
        }

        public string InputFileName
        {
            // Used to derive the default output name, to open the data file and to start each
            // block's TITLE.
            get { return m_InputFileName; }
            set { m_InputFileName = value; }
        }

        public string OutputFileName
        {
            get { return m_OutputFileName; }
            set
            {
                // Assigning marks the path as explicit, so ExportToMGF validates and normalizes it
                // instead of deriving one.
                m_OutputFileName = value;
                m_IsOutputPathSet = true;
            }
        }

        public PSetTofPeakFinder PsetTofPeakFinder
        {
            get { return m_psetTofPeakFinder; }
            set { m_psetTofPeakFinder = value; }
        }

        public IDataAccess DataAccess
        {
            get { return m_dataAccess; }
            set { m_dataAccess = value; }
        }

        public PSetMSPeakFilter PsetMSPeakFilter
        {
            get { return m_psetMSPeakFilter; }
            set { m_psetMSPeakFilter = value; }
        }

        public PSetChargeStateAssignment PsetChargeStateAssignment
        {
            get { return m_psetChargeStateAssignment; }
            set { m_psetChargeStateAssignment = value; }
        }

        public PSetExportContent PsetExportContent
        {
            // Must be set before either data-file export: ExportToMGF reads its
            // ExportEntireDataFile flag without a null check.
            get { return m_psetExportContent; }
            set { m_psetExportContent = value; }
        }

        public IAppState AppState
        {
            // Required only when the export does not cover the entire data file.
            get { return m_appState; }
            set { m_appState = value; }
        }

        /// <summary>
        /// Exports spectra from the given file into a MGF file.
        /// Generates the name of the MGF file, based on the input file name.
        /// </summary>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="IOException"/>
        public void ExportToMGF()
        {
            // Creates the output file, opens the data file and delegates to the writer overload;
            // the finally block releases all three.
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {

                string outputPath = string.Empty;
                string errorMessage = string.Empty;

                if (!m_IsOutputPathSet)
                {
                    // The default name sits beside the input with its extension replaced; for
                    // example, "C:\data\run1.d" becomes "C:\data\run1.mgf".
                    m_OutputFileName = Path.Combine(Path.GetDirectoryName(m_InputFileName), Path.GetFileNameWithoutExtension(m_InputFileName) + MGF_FILE);
                }
                else
                {
                    errorMessage = string.Empty;
                    if (!ValidatePath(m_OutputFileName, out outputPath, out errorMessage))
                    {
                        throw new ArgumentException(errorMessage);
                    }
                    m_OutputFileName = outputPath;
                }
                // FileMode.Create replaces an existing file of the same name.
                fs = new FileStream(OutputFileName, FileMode.Create, FileAccess.Write);
                sw = new StreamWriter(fs);

                if (!m_dataAccess.OpenDataFile(m_InputFileName))
                {
                    // The output file already exists by this point, so a failed open leaves it
                    // empty.
                    throw new FileLoadException(BaseUtilities.GetResourceString("CannotOpenFile", true));
                }
                ExportToMGF(sw, m_dataAccess);
            }
            finally
            {
                // Closing runs on success and on any exception; CloseDataFile is called whenever a
                // data-access object is set, even if opening failed.
                if (sw != null)
                {
                    sw.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                if (m_dataAccess != null)
                {
                    m_dataAccess.CloseDataFile();
                }
            }
        }
        /// <summary>
        /// Exports spectra from the given file into a MGF file.
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        public void ExportToMGF(StreamWriter writer, IDataAccess dataAccess)
        {
            // The caller keeps ownership of writer, which this overload never closes.
            if (writer == null)
            {
                throw new ArgumentException();
            }
            m_swMgf = writer;

            m_dataAccess = dataAccess;
            if (m_dataAccess == null)
            {
                throw new ArgumentNullException();
            }

            // The three parameter sets are checked here because WriteScanData and peak conversion
            // dereference them for every spectrum.
            if (m_psetChargeStateAssignment == null)
            {
                throw new ArgumentNullException("PSetChargeStateAssignment is null");
            }

            if (m_psetMSPeakFilter == null)
            {
                throw new ArgumentNullException("PSetMSPeakFilter is null");
            }

            if (m_psetTofPeakFinder == null)
            {
                throw new ArgumentNullException("PSetTofPeakFinde is null");
            }

            // When true, every MS/MS retention time in the file is read; otherwise only queried
            // spectrum items of this data file are written.
            if (m_psetExportContent.ExportEntireDataFile)
            {
                ReadAndExportScanData();
            }
            else
            {
                if (m_appState == null)
                {
                    throw new ArgumentNullException("Applogic instance is null");
                }
                // Items are matched against the data-access object's file name, not against
                // InputFileName.
                ExportHighlightedData(dataAccess.DataFileName);
            }
        }

        /// <summary>
        /// Exports the given spectra (a plot window's) into a MGF file, each written as the
        /// highlighted export writes a spectrum item, those without precursor m/z too.
        /// </summary>
        public void ExportToMGF(StreamWriter writer, IMassSpectrum[] spectra)
        {
            // Writes each non-empty spectrum with no progress events, no cancel checks and no
            // check of WriteScanData's result; the parameter sets must already be set.
            m_swMgf = writer;
            // Lets WriteMGFFile write blocks for spectra without a precursor m/z.
            m_WriteWithoutPrecursor = true;
            foreach (IMassSpectrum spectrum in spectra)
            {
                if (((IFXData)spectrum).Count > 0)
                {
                    WriteScanData(spectrum, spectrum.Description.OverallAcqTimeRange.Start);
                }
            }
        }

        #region IInterruptAlgorithm Members

        /// <summary>
        /// A caller can supply a shared indicator; setting its Cancel flag stops the export loops
        /// at the next spectrum.
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get
            {
                return m_CancelIndicator;
            }
            set
            {
                m_CancelIndicator = value;
            }
        }

        #endregion

        #region IProgress Members

        public event ProgressEventHandler ProgressEvent;

        internal void NotifyFunctionProgress(ProgressStage stage, string message, int percentComplete)
        {
            // Wraps stage, message and percent in event arguments and raises ProgressEvent through
            // EventHelper with this instance as sender.
            ProgressEventArgs p = new ProgressEventArgs(stage, message, percentComplete);
            EventHelper.FireEventSynchronously(ProgressEvent, this, p);
        }

        #endregion
    }
}
