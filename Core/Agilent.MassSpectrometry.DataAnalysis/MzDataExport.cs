using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Schema;
using Agilent.MassSpectrometry.XmlSerialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
/// <summary>
/// Summary description for MzDataExport.
/// This class implements the methods used to export a datafile to MzData format
/// </summary>
[ClassInterface( ClassInterfaceType.None ),
ComVisible(true),
Guid("D32A51E9-3CD8-46aa-AEA1-37EEC37F73B5")]
public partial class MzDataExport : IMzDataExport, IInterruptAlgorithm
{
    internal const string ClassId = "00A9F57D-691C-4d4c-B69D-90C6148B2147";

    #region Private members

    private MzDataWriter m_MzDataWriter = new MzDataWriter();
    private FindPeaksMS m_PeakFinder = new FindPeaksMS();
    private CancelIndicator m_CancelIndicator;

    private String m_MzdataFileName = "";
    private String m_DataFilePath;
    private String m_DataFileName;
    private String m_MzdataFileExtension = "mzdata.xml";
    
    private IDataAccess  m_DataAccess;
    private IMzDataExportParameter m_PsetExportParms;
    private IBDAMSScanFileInformation m_MSFileinfo;
    private bool m_bOrgMsDeisotopeValue = false;
    private bool m_bOrgMsMsDeisotopeValue = false;

    private bool m_bInitializedSpectraExport = false;
    private int m_TotSpectraToBeExported = 0;
    private int m_CurrentSpectraExportIter = 0;
    private int m_CurrentSpectraExportPercProgressComplete = 0;
    private int m_TotSpectraExported = 0;
    private int m_MinScanNumberExported = Int32.MinValue; // initialize to smallest
    private int m_MaxScanNumberExported = Int32.MaxValue; // initialize to biggest
    private bool m_bSpectraExportError = false;
    private Hashtable m_scanIdToSpecId = new Hashtable();

    #endregion


    #region IMzDataExport Members

    /// <summary>
    /// Export a data file to mzdata format
    /// </summary>
    /// <param name="dataAccess">Instance of IBDDataAccess representing base data file</param>
    /// <param name="psetExport">PSetMzdataExport containing parameters used for export</param>
    void IMzDataExport.ExportToMzData(IDataAccess dataAccess, IMzDataExportParameter psetExport) 
    {
        // Reset first so that file names, counters and the scan-ID map left by an earlier export
        // on this instance cannot leak into this one.
        Close();
        m_MzDataWriter.WhichExportMode = MzDataExportMode.EntireDataFile;

        if( null == m_CancelIndicator )
        {
            m_CancelIndicator = new CancelIndicator();
            m_CancelIndicator.Cancel = false;
        }
        
        int percentComplete = 0;
        NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_START", false), percentComplete);
        if ((null == dataAccess) || (null == psetExport)) throw new ArgumentNullException();
        bool         useDefaultDestination = psetExport.UseDefaultFileName;
        string       psetMzdataFileName = psetExport.FileName;
        IPSetChargeStateAssignment mschargeStateFilters = psetExport.MsChargeStateParameters;
        if (null == mschargeStateFilters) throw new ArgumentNullException("MsChargeStateAssignement");
        bool originalmscomputemonoisotope = mschargeStateFilters.Deisotope;
        IPSetChargeStateAssignment msmschargeStateFilters = psetExport.MsMsChargeStateParameters;
        if (null == msmschargeStateFilters) throw new ArgumentNullException("MsMsChargeStateAssignement");
        bool originalmsmscomputemonoisotope = msmschargeStateFilters.Deisotope;
        IPSetPeakFilter msmsPeakFilters = psetExport.MsMsPeakFilters;
        if (null == msmsPeakFilters) throw new ArgumentNullException("MsMsPeakFilters");
        IPSetPeakFilter msPeakFilters = psetExport.MsPeakFilters;
        if (null == msPeakFilters) throw new ArgumentNullException("MsPeakFilters");
        IPSetMzDataExportOptions mzdataExportOptions = psetExport.MzDataExportOptions;
        if (null == mzdataExportOptions) throw new ArgumentNullException("MzDataExportOptions");
        IPSetTofPeakFinder tofPeakFinder = psetExport.TofPeakFindParameters;
        if (null == tofPeakFinder) throw new ArgumentNullException("TofPeakFindParameters");

        bool                  computeDeisotope = mzdataExportOptions.ComputeDeisotope;
        MSLevel               psetMsLevel = mzdataExportOptions.MSLevelType;
        MSStorageMode         psetMSStorageMode = mzdataExportOptions.MSStorageModeToUse;
        // Mixed and Unspecified cannot be written as one uniform mzData storage type, so they are
        // rejected before anything is touched.
        if ((psetMSStorageMode == MSStorageMode.Mixed) || (psetMSStorageMode == MSStorageMode.Unspecified ))
        {
            throw new ArgumentOutOfRangeException("storage mode is invalid - " + psetMSStorageMode );
        }
        IBDAMSScanFileInformation fileinfo = dataAccess.FileInformation.MSScanFileInformation;
        if (null == fileinfo) throw new ArgumentNullException("fileinfo");
        int totSpectraExported = 0;
        string resultXmlFileName = "";
        bool bNotAllSpectraExported = false;
        bool bDataSerializationError = false;
        Exception dataSerializationException = null;
        bool haveInitializedWriting = false;
        StringBuilder columnTitlesOfSpectraNotExported = new StringBuilder();
        
        try
        {
            
            // Both charge-state sets are overwritten with the export option for the duration of
            // the export. The originals captured above are restored in finally.
            mschargeStateFilters.Deisotope = computeDeisotope;
            msmschargeStateFilters.Deisotope = computeDeisotope;
            DeviceType deviceType = fileinfo.DeviceType;
            // Peak mode asks for peak data and falls back to profile. Profile mode asks for
            // profile data only.
            DesiredMSStorageType storageType = DesiredMSStorageType.PeakElseProfile; // try to get the peaks
            if (psetMSStorageMode == MSStorageMode.ProfileSpectrum) storageType = DesiredMSStorageType.Profile; // try to get the profile
            //
            // First we need to get a TIC trace
            //
            PSetExtractChrom chromExtractParams = new PSetExtractChrom();
            chromExtractParams.ChromatogramType = ChromType.TotalIon;
            chromExtractParams.DesiredMSStorage = storageType;
            chromExtractParams.MSLevelFilter = psetMsLevel;
            chromExtractParams.DoCycleSum = false;
            IChromatogram[] chromArray = ((IReadChromatogram)dataAccess).ReadChromatogram(chromExtractParams );
            // The TIC request must yield exactly one chromatogram, whose points drive the
            // per-spectrum loop.
            if( chromArray.Length != 1 )
            {
                throw new InvalidOperationException();
            }
            IChromatogram chrom = chromArray[0];
            IFXArrayStore chromFXArrayStore = chrom.XYStore as IFXArrayStore;
            double[] chromXArray = chromFXArrayStore.GetXArray();
            int chromLen = ((IXYData)chrom).Count;

            IUnitsAndPrecision chromXUnitsAndPrecision = chrom.XUnitsAndPrecision;
            //
            // Now let;s parse it and pull out spectra one at a time
            //
            PSetExtractSpectrum spectrumExtractParams = new PSetExtractSpectrum();
            spectrumExtractParams.DesiredMSStorage = storageType;
            spectrumExtractParams.MSLevelFilter = psetMsLevel;
            spectrumExtractParams.SpectrumType = SpecType.MassSpectrum;
            spectrumExtractParams.ExtractByCycle = false;
            percentComplete = 10; // arbitrary, it's just to give to start the progress rolling
            NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_INITFILE", false), percentComplete);
            IRange chromtimerange = null;
            IMassSpectrum currentSpectrum = null;
            double spectrumDeltaStepValue = 0.0;
            if (chromLen >= 1)
            {
                // Progress runs from 10 to 100 over the loop. For example, 200 points give 0.45
                // per point, and point 100 reports (int)(10 + 45 + 0.5) = 55.
                spectrumDeltaStepValue = (90.0/chromLen);
            }
            for (int chromiter = 0; chromiter < chromLen; chromiter++)
            {
                double loopSpectrumPercentageIncrement = (10 + (chromiter * spectrumDeltaStepValue));
            
                //
                // Notify client on progress
                //
                int progressPercentComplete = (int) ( loopSpectrumPercentageIncrement + .5);
                // Only increases are reported, so clients get at most about 90 Continue events
                // however many spectra there are.
                if( progressPercentComplete > percentComplete )
                {
                    percentComplete = progressPercentComplete;
                    NotifyFunctionProgress(ProgressStage.Continue, BaseUtilities.GetResourceString("MzDataWriter_STR_EXPORTSPECTRUM", false), percentComplete);
                }
                
                //
                // Check for cancel
                //
            
                if( m_CancelIndicator.Cancel ) break; // user wants out
                
                //
                // Now let's create a cetner/width range at the time index
                // So that we can extract that one spectrum
                //
                try
                {
                    // A zero-width range centred on the chromatogram point selects the single scan
                    // at that retention time.
                    IRange timeRange = new CenterWidthRange( chromXArray[chromiter], 0 );
                    timeRange.DataUnit = chromXUnitsAndPrecision.DataUnit;
                    timeRange.DataValueType = chromXUnitsAndPrecision.DataValueType;
                    RangeCollection rangeCol = new RangeCollection();
                    rangeCol.InitializeUnitsAndPrecision(
                        chromXUnitsAndPrecision.DataUnit, 
                        chromXUnitsAndPrecision.DataValueType, 
                        chromXUnitsAndPrecision.PrecisionType, 
                        chromXUnitsAndPrecision.PrecisionDigits); 
                    rangeCol.Add(timeRange);

                    spectrumExtractParams.ScanRange = rangeCol;
                    //
                    // Now let's extract the spectrum
                    //
                    ISpectrum[] specArray = ((IReadSpectra)dataAccess).ReadSpectrum( spectrumExtractParams );
                    if( specArray.Length != 1 )
                    {
                        throw new InvalidOperationException();
                    }
                    currentSpectrum = specArray[0] as IMassSpectrum;
                    // A spectrum that is not a mass spectrum is skipped silently. It is not listed
                    // among the spectra that could not be exported.
                    if (null == currentSpectrum) continue;
                }
                catch
                {
                    // The list is comma separated with a trailing comma, for example "3,17,".
                    bNotAllSpectraExported = true;
                    columnTitlesOfSpectraNotExported.Append(Convert.ToString(chromiter + 1));
                    columnTitlesOfSpectraNotExported.Append(",");
                    continue;
                }

                //
                // Write the data header
                //
                if( false == haveInitializedWriting )
                {
                    resultXmlFileName = InitializeDataWriting(dataAccess, currentSpectrum, chromLen, deviceType, 
                        useDefaultDestination, psetMzdataFileName, computeDeisotope, psetMSStorageMode);
                    haveInitializedWriting = true; // flag to let us know to call EndDataWrite later on
                }
                int openingSpectrumIndex = totSpectraExported + 1; // because it's one based
                IMSDetails spectrumMetaData = currentSpectrum.Description.MSDetails;
                int scanID = spectrumMetaData.ScanID;
                // A repeated scan ID aborts the whole export. This check sits outside the
                // per-spectrum try, so it is not recorded as a skipped spectrum like a failed read
                // is.
                if( m_scanIdToSpecId.ContainsKey(scanID) )
                {
                    // duplicate scanids encountered
                    throw new System.ApplicationException(string.Format(System.Globalization.CultureInfo.CurrentUICulture, BaseUtilities.GetResourceString("MzDataWriter_ScanID_Not_Unique", false), scanID));
                }
                // The value is the 1-based position among written spectra, so the writer can map a
                // scan ID to the spectrum index it emits.
                m_scanIdToSpecId.Add(scanID, openingSpectrumIndex);
                            
                //
                // Write out the spectrum meta data 
                // and data based on conversion rules set by user...
                //
                // The purpose of this function is to write it to the xml file, but to do this it needs to 
                // compute the min and max acq times (i.e. range in xml terms).  
                // The write function will discard all the arrays in memory, but it is returning the
                // range to us here.
                //
                bool bWroteSpectrumToFile = WriteSpectrumData(currentSpectrum, psetMsLevel, psetMSStorageMode, mschargeStateFilters, 
                                        msmschargeStateFilters, msPeakFilters, msmsPeakFilters, tofPeakFinder, out chromtimerange);
                // WriteSpectrumData returns false for spectra removed by the MS level filter, so
                // those are not counted as exported.
                if (bWroteSpectrumToFile == true) totSpectraExported++;

                ((IFXData)currentSpectrum).ClearResults();
                currentSpectrum = null;
            } // end for chrom iterartion ...we do one spectra at a time
        }
        catch (Exception exception)
        {
            dataSerializationException = exception;
            bDataSerializationError = true;
            // A plain throw keeps the original stack. The finally block below still restores flags
            // and closes the writer first.
            throw;         
        }
        finally
        {
            //
            // lastly we always want to cleanup
            //
            // 1. First restore the original values before the export so that the client can still
            // print out a report w/ spectrum values after the export.
            //
            mschargeStateFilters.Deisotope = originalmscomputemonoisotope;
            msmschargeStateFilters.Deisotope = originalmsmscomputemonoisotope;

            //
            // 2. Move the file from temp work space to the requested location if 
            //    defined defaults were to be used
            //
            string appendFileName = "";
            try
            {
                if( haveInitializedWriting ) 
                {
                    // Only runs if a header was written. If no spectrum was read successfully, no
                    // file exists to finish or move.
                    EndDataWriting(useDefaultDestination, appendFileName );                
                }
            }
            catch( XmlSchemaValidationException )
            {
                // A document that fails schema validation is deleted rather than left half valid.
                // If the export had already failed, that earlier exception is rethrown instead of
                // the validation one.
                File.Delete(resultXmlFileName);
                Close();
                percentComplete = 100; // send the final 100%
                NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", false), percentComplete);
                if (bDataSerializationError)
                {
                    throw dataSerializationException;
                }
                else
                {
                    throw;
                }
            }
            //
            // 3. close the file
            //
            Close();
            percentComplete = 100; // send the final 100%
            NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", false), percentComplete);
                            
            // 4. throw error if not all spectra could be exported
            //
            if( bNotAllSpectraExported )
            {
                // This is thrown from inside finally, so it replaces any exception already
                // propagating from the try block.
                BUF.ThrowUserMessageError(BaseDataAccessMessages.MZDATA_SPECTRA_NOT_EXPORTED, columnTitlesOfSpectraNotExported.ToString() );
            }
            //
            // 5. if the chemstation file does not contain any spectra that meet criteria
            //
            else if( (false == bDataSerializationError) && (totSpectraExported <= 0) )
            {
                BUF.ThrowUserMessageError(BaseDataAccessMessages.MZDATA_EXPORT_HAS_NO_SPECTRUM_EXPORTED );
            }        
        } // end try...catch..finally
    }

    /// <summary>
    /// Export spectra to mzdata format
    /// </summary>
    /// <param name="dataAccess"> instance of IBDDataAccess representing base data file</param>
    /// <param name="spectraArray">Array of ISpectrum objects</param>
    /// <param name="psetExport">PSetMzdataExport containing parameters used for export</param>
	void IMzDataExport.ExportToMzData(IDataAccess dataAccess, ISpectrum[] spectraArray, IMzDataExportParameter psetExport) 
    {
        Close();
        m_MzDataWriter.WhichExportMode = MzDataExportMode.ProcessedSpectra;

        if( null == m_CancelIndicator )
        {
            m_CancelIndicator = new CancelIndicator();
            m_CancelIndicator.Cancel = false;
        }
        
        int percentComplete = 0;
        NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_START", true), percentComplete);
        if ((null == dataAccess) || (null == spectraArray) || (null == psetExport)) throw new ArgumentNullException();
        int totSpectraToBeExported = spectraArray.Length;
        if( totSpectraToBeExported <= 0 ) throw new ArgumentOutOfRangeException("no spectral data");
        bool      useDefaultDestination = psetExport.UseDefaultFileName;
        string    psetMzdataFileName = psetExport.FileName;
        IPSetChargeStateAssignment mschargeStateFilters = psetExport.MsChargeStateParameters;
        if (null == mschargeStateFilters) throw new ArgumentNullException("MsChargeStateAssignement");
        bool originalmscomputemonoisotope = mschargeStateFilters.Deisotope;
        IPSetChargeStateAssignment msmschargeStateFilters = psetExport.MsMsChargeStateParameters;
        if (null == msmschargeStateFilters) throw new ArgumentNullException("MsMsChargeStateAssignement");
        bool originalmsmscomputemonoisotope = msmschargeStateFilters.Deisotope;
        IPSetPeakFilter msmsPeakFilters = psetExport.MsMsPeakFilters;
        if (null == msmsPeakFilters) throw new ArgumentNullException("MsMsPeakFilters");
        IPSetPeakFilter msPeakFilters = psetExport.MsPeakFilters;
        if (null == msPeakFilters) throw new ArgumentNullException("MsPeakFilters");
        IPSetMzDataExportOptions mzdataExportOptions = psetExport.MzDataExportOptions;
        if (null == mzdataExportOptions) throw new ArgumentNullException("MzDataExportOptions");
        IPSetTofPeakFinder tofPeakFinder = psetExport.TofPeakFindParameters;
        if (null == tofPeakFinder) throw new ArgumentNullException("TofPeakFindParameters");

        bool computeDeisotope = mzdataExportOptions.ComputeDeisotope;
        MSLevel psetMsLevel = mzdataExportOptions.MSLevelType;
        MSStorageMode psetMSStorageMode = mzdataExportOptions.MSStorageModeToUse;
        if ((psetMSStorageMode == MSStorageMode.Mixed) || (psetMSStorageMode == MSStorageMode.Unspecified))
        {
            throw new ArgumentOutOfRangeException("storage mode is invalid - " + psetMSStorageMode );
        }
        IBDAMSScanFileInformation fileinfo = dataAccess.FileInformation.MSScanFileInformation;
        if (null == fileinfo) throw new ArgumentNullException("fileinformation");
        int totSpectraExported = 0;
        int minScanNumberExported = 0;
        int maxScanNumberExported = 0;
        string resultXmlFileName = "";
        bool bDataSerializationError = false;
        Exception dataSerializationException = null;
        bool haveInitializedWriting = false;
        try
        {
            //
            // so the different spectrum readers won't compute deisotope related values on spectral reads.
            // algorithm does compute this way (vs letting the specdata readers do it) because the spec data reader stops
            // at certain points if the algorithm calls, resulting in incorrect assignments - revisit this
            //
            mschargeStateFilters.Deisotope = computeDeisotope;
            msmschargeStateFilters.Deisotope = computeDeisotope;
            DeviceType deviceType = fileinfo.DeviceType;
            percentComplete = 10; // arbitrary, it's just to give to start the progress rolling
            NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_INITFILE", true), percentComplete);
            double spectrumDeltaStepValue = 0.0;
            if (totSpectraToBeExported >= 1)
            {
                spectrumDeltaStepValue = (90.0/totSpectraToBeExported);
            }
            IMassSpectrum currentSpectrum = null;
            bool bGotFirstValidSpectrum = false;
            bool wroteSpectrumToFile = false;
            IRange chromtimerange = null;
            for (int spectrumIter = 0; spectrumIter < totSpectraToBeExported; spectrumIter++)
            {
                double loopSpectrumPercentageIncrement = (10 + (spectrumIter * spectrumDeltaStepValue));
            
                //
                // Notify client on progress
                //
                int progressPercentComplete = (int) ( loopSpectrumPercentageIncrement + .5);
                if( progressPercentComplete > percentComplete )
                {
                    percentComplete = progressPercentComplete;
                    NotifyFunctionProgress(ProgressStage.Continue, BaseUtilities.GetResourceString("MzDataWriter_STR_EXPORTSPECTRUM", true), percentComplete);
                }
                
                //
                // Check for cancel
                //
                if( m_CancelIndicator.Cancel ) break; // user wants out
                currentSpectrum = spectraArray[spectrumIter] as IMassSpectrum;
                // Any entry that is not a mass spectrum aborts the export. The finally block still
                // closes the file.
                if( null == currentSpectrum ) throw new ArgumentOutOfRangeException("not mass spectra");          
                
                //
                // Write the data header
                //
                if( false == haveInitializedWriting )
                {
            
                    resultXmlFileName = InitializeDataWriting(dataAccess, currentSpectrum, totSpectraToBeExported, deviceType, 
                        useDefaultDestination, psetMzdataFileName, computeDeisotope, psetMSStorageMode);
                    haveInitializedWriting = true; // flag to let us know to call EndDataWrite later on
                }
                // Here the index follows the input array position, including spectra later
                // filtered out, unlike the whole-file mode, which counts only written spectra.
                int openingSpectrumIndex = spectrumIter + 1; // because it's one based
                
                //
                // Clear state maintained by and needed by the mzdata export algorithm
                //
                m_scanIdToSpecId.Clear();
                m_scanIdToSpecId.Add(currentSpectrum.Description.MSDetails.ScanID, openingSpectrumIndex);
                            
                //
                // Write out the spectrum meta data 
                // and data based on conversion rules set by user...
                //
                // The purpose of this function is to write it to the xml file, but to do this it needs to 
                // compute the min and max acq times (i.e. range in xml terms).  
                // The write function will discard all the arrays in memory, but it is returning the
                // range to us here.
                //
                wroteSpectrumToFile = WriteSpectrumData(currentSpectrum, psetMsLevel, psetMSStorageMode, mschargeStateFilters, 
                                        msmschargeStateFilters, msPeakFilters, msmsPeakFilters, tofPeakFinder, out chromtimerange);

                if (wroteSpectrumToFile == true)
                {
                    totSpectraExported++;
                    int tempMinScanNumberExported = 0;
                    int tempMaxScanNumberExported = 0;
                    // 
                    // store the min/max.  This will be used as an appendexed string for the file name
                    //
                    IRange acqTimeRange = chromtimerange.Clone();
                    IAcqMetaData metaData = ((IXYData)currentSpectrum).AcquisitionMetaData;
                    ((IUnitsConverter)metaData).Convert(DataUnit.AcquisitionTime, DataUnit.ScanNumber, acqTimeRange);

                    // The cast truncates toward zero, so a fractional scan number such as 12.9
                    // becomes 12 in the file name.
                    tempMinScanNumberExported = (int)acqTimeRange.Start;
                    tempMaxScanNumberExported = (int)acqTimeRange.End;
                                
                    //
                    // we need to keep track of what the range of the timespan is
                    // so we can name the file appropriately
                    //
                    if (false == bGotFirstValidSpectrum)
                    {
                        minScanNumberExported = tempMinScanNumberExported;
                        maxScanNumberExported = tempMaxScanNumberExported;
                        bGotFirstValidSpectrum = true;
                    }
                    else
                    {
                        if (tempMinScanNumberExported < minScanNumberExported)
                        {
                            minScanNumberExported = tempMinScanNumberExported;
                        }
                        if( tempMaxScanNumberExported > maxScanNumberExported) 
                        {
                            maxScanNumberExported = tempMaxScanNumberExported;
                        }
                    }
                }
            } // end for loop each spec
        }
        catch (Exception exception)
        {
            dataSerializationException = exception;
            bDataSerializationError = true;
            throw;         
        }
        finally
        {
            //
            // lastly we always want to cleanup
            //
            // 1. First restore the original values before the export so that the client can still
            // print out a report w/ spectrum values after the export.
            //
            mschargeStateFilters.Deisotope = originalmscomputemonoisotope;
            msmschargeStateFilters.Deisotope = originalmsmscomputemonoisotope;

            //
            // 2. Move the file from temp work space to the requested location if 
            //    defined defaults were to be used
            //
            StringBuilder appendFileName = new StringBuilder();
            // The suffix is "min_max", for example "5_120". If nothing was written it stays "0_0".
            appendFileName.Append(minScanNumberExported.ToString(CultureInfo.InvariantCulture));
            appendFileName.Append("_");
            appendFileName.Append(maxScanNumberExported.ToString(CultureInfo.InvariantCulture));
            try
            {
                if (haveInitializedWriting)
                {
                    EndDataWriting(useDefaultDestination, appendFileName.ToString());
                }
            }
            catch (XmlSchemaValidationException)
            {
                File.Delete(resultXmlFileName);
                Close();
                percentComplete = 100; // send the final 100%
                NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", true), percentComplete);
                if (bDataSerializationError)
                {
                    throw dataSerializationException;
                }
                else
                {
                    throw;
                }
            }
            //
            // 3. close the file
            //
            Close();
            percentComplete = 100; // send the final 100%
            NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", true), percentComplete);
                
            //
            // 4. if the chemstation file does not contain any spectra that meet criteria
            //
            if ( (false == bDataSerializationError) && (totSpectraExported <= 0) )
            {
                BUF.ThrowUserMessageError(BaseDataAccessMessages.MZDATA_EXPORT_HAS_NO_SPECTRUM_EXPORTED);
            }
        }
    }



    /// <summary>
    /// Call this method to setup the environment for beginning the process of exporting
    ///  a set of spectrum objects to MzData format.  It is assumed that the same parameters 
    ///  will apply to all the spectra exported.
    /// </summary>
    /// <param name="dataAccess">
    /// Instance of IBDDataAccess representing base data file.  
    /// Note: This object is not used at this time, but passed in for possible future use.
    ///       If dataAccess is null, then no error checking will be done
    /// </param>
    /// <param name="psetExport">Defines parameters used for export.  This object must not be null</param>
    /// <param name="totSpectraToBeExported">Number of spectra that will be exported</param>
    void IMzDataExport.BeginExportingSpectrumData(IDataAccess dataAccess, IMzDataExportParameter psetExport, int totSpectraToBeExported)
    {
        m_CurrentSpectraExportPercProgressComplete = 0;
        bool haveModifedFlag = false;
        IPSetChargeStateAssignment mschargeStateFilters = null;
        IPSetChargeStateAssignment msmschargeStateFilters = null;
        try
        {
            Close();
            m_MzDataWriter.WhichExportMode = MzDataExportMode.ProcessedSpectra;

            m_DataAccess = dataAccess;
            m_PsetExportParms = psetExport;

            if (null == m_CancelIndicator)
            {
                m_CancelIndicator = new CancelIndicator();
                m_CancelIndicator.Cancel = false;
            }
            NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_START", true), m_CurrentSpectraExportPercProgressComplete);
            if ((null == dataAccess) || (null == psetExport)) throw new ArgumentNullException();

            mschargeStateFilters = psetExport.MsChargeStateParameters;
            if (null == mschargeStateFilters) throw new ArgumentNullException("MsChargeStateAssignement");

            msmschargeStateFilters = psetExport.MsMsChargeStateParameters;
            if (null == msmschargeStateFilters) throw new ArgumentNullException("MsMsChargeStateAssignement");
            IPSetPeakFilter msmsPeakFilters = psetExport.MsMsPeakFilters;
            if (null == msmsPeakFilters) throw new ArgumentNullException("MsMsPeakFilters");
            IPSetPeakFilter msPeakFilters = psetExport.MsPeakFilters;
            if (null == msPeakFilters) throw new ArgumentNullException("MsPeakFilters");

            IPSetMzDataExportOptions mzdataExportOptions = psetExport.MzDataExportOptions;
            if (null == mzdataExportOptions) throw new ArgumentNullException("MzDataExportOptions");
            IPSetTofPeakFinder tofPeakFinder = psetExport.TofPeakFindParameters;
            if (null == tofPeakFinder) throw new ArgumentNullException("TofPeakFindParameters");

            MSStorageMode psetMSStorageMode = mzdataExportOptions.MSStorageModeToUse;
            if ((psetMSStorageMode == MSStorageMode.Mixed) || (psetMSStorageMode == MSStorageMode.Unspecified))
            {
                throw new ArgumentOutOfRangeException("storage mode is invalid - " + psetMSStorageMode );
            }
            IBDAMSScanFileInformation fileinfo = dataAccess.FileInformation.MSScanFileInformation;
            if (null == fileinfo) throw new ArgumentNullException("fileinformation");
            m_MSFileinfo = fileinfo;

            //
            // so the different spectrum readers won't compute deisotope related values on spectral reads.
            // algorithm does compute this way (vs letting the specdata readers do it) because the spec data reader stops
            // at certain points if the algorithm calls, resulting in incorrect assignments - revisit this
            // Need to restore these values as the protein ID algorithm uses this value
            //

            //
            // for the case of the single spec exports, we can only call the code below, which messes with the
            // user set isotopic calculation flags, once.  this is why we have this haveModifedFlag
            //
            m_bOrgMsDeisotopeValue = mschargeStateFilters.Deisotope;
            m_bOrgMsMsDeisotopeValue = msmschargeStateFilters.Deisotope;
            bool computeDeisotope = mzdataExportOptions.ComputeDeisotope;
            mschargeStateFilters.Deisotope = computeDeisotope;
            msmschargeStateFilters.Deisotope = computeDeisotope;
            // Set only after the originals are captured, so the catch block never restores values
            // it has not saved.
            haveModifedFlag = true;
            m_TotSpectraToBeExported = totSpectraToBeExported;
            m_CurrentSpectraExportPercProgressComplete = 10; // arbitrary, it's just to give to start the progress rolling
            NotifyFunctionProgress(ProgressStage.Start, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_INITFILE", true), m_CurrentSpectraExportPercProgressComplete);
        }

        catch 
        {
            //
            // lastly we always want to cleanup
            //
            // 1. First restore the original values before the export so that the client can still
            // print out a report w/ spectrum values after the export.
            //
            if (haveModifedFlag) 
            {
                mschargeStateFilters.Deisotope = m_bOrgMsDeisotopeValue;
                msmschargeStateFilters.Deisotope = m_bOrgMsMsDeisotopeValue;
            }
            // A failed Begin leaves the instance reset, so ExportSpectrum will then refuse with
            // "Need to call Begin function".
            Close();
            m_CurrentSpectraExportPercProgressComplete = 100; // send the final 100%
            NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", true), m_CurrentSpectraExportPercProgressComplete);
            throw;
        }
    }


    /// <summary>
    /// Call this method to cause an individual spectrum to be exported to MzData format.
    /// </summary>
    /// <param name="spectrumInput">individaul spectrum object to export</param>
    /// <param name="spectrumID">spectrum ID.</param>
    void IMzDataExport.ExportSpectrum(ISpectrum spectrumInput, int spectrumID)
    {
        try
        {
            // Requires a successful BeginExportingSpectrumData. Close clears both fields.
            if ((null == m_DataAccess) || (null == m_PsetExportParms))
            {
                throw new InvalidOperationException("Need to call Begin function");
            }

            IMassSpectrum currentSpectrum = spectrumInput as IMassSpectrum;
            if (null == currentSpectrum) throw new ArgumentOutOfRangeException("Only mass spectra can be exported");          

            bool                      useDefaultDestination = m_PsetExportParms.UseDefaultFileName;
            string                    psetMzdataFileName = m_PsetExportParms.FileName;
            IPSetChargeStateAssignment     mschargeStateFilters   = m_PsetExportParms.MsChargeStateParameters;
            IPSetChargeStateAssignment     msmschargeStateFilters = m_PsetExportParms.MsMsChargeStateParameters;
            IPSetPeakFilter                msmsPeakFilters        = m_PsetExportParms.MsMsPeakFilters;
            IPSetPeakFilter                msPeakFilters = m_PsetExportParms.MsPeakFilters;

            IPSetMzDataExportOptions       mzdataExportOptions = m_PsetExportParms.MzDataExportOptions;
            IPSetTofPeakFinder             tofPeakFinder = m_PsetExportParms.TofPeakFindParameters;

            bool computeDeisotope = mzdataExportOptions.ComputeDeisotope;
            MSLevel psetMsLevel = mzdataExportOptions.MSLevelType;
            MSStorageMode psetMSStorageMode = mzdataExportOptions.MSStorageModeToUse;

            double spectrumDeltaStepValue = 0.0;
            if (m_TotSpectraToBeExported >= 1)
            {
                spectrumDeltaStepValue = (90.0/m_TotSpectraToBeExported);
            }
            // The counter advances before the cancel check, so cancelled calls still move progress
            // forward.
            double loopSpectrumPercentageIncrement = (10 + (m_CurrentSpectraExportIter * spectrumDeltaStepValue));
            int progressPercentComplete = (int) ( loopSpectrumPercentageIncrement + .5);
            if( progressPercentComplete > m_CurrentSpectraExportPercProgressComplete )
            {
                m_CurrentSpectraExportPercProgressComplete = progressPercentComplete;
                NotifyFunctionProgress(ProgressStage.Continue, BaseUtilities.GetResourceString("MzDataWriter_STR_EXPORTSPECTRUM", true), m_CurrentSpectraExportPercProgressComplete);
            }
            m_CurrentSpectraExportIter++;
            // After a cancel every further call returns without writing. The caller must still
            // call EndExportingSpectrumData to finish the file.
            if( m_CancelIndicator.Cancel ) return; // user wants out
            //
            // Write the data header
            //
            if( false == m_bInitializedSpectraExport )
            {
                InitializeDataWriting(m_DataAccess, currentSpectrum, m_TotSpectraToBeExported, m_MSFileinfo.DeviceType, 
                    useDefaultDestination, psetMzdataFileName, computeDeisotope, psetMSStorageMode);
                m_bInitializedSpectraExport = true; // flag to let us know to call EndDataWrite later on
            }
            //
            // Clear state maintained by and needed by the mzdata export algorithm
            //
            m_scanIdToSpecId.Clear();
            // The caller's spectrumID is written as the index for this scan, so uniqueness across
            // calls is up to the caller.
            m_scanIdToSpecId.Add(currentSpectrum.Description.MSDetails.ScanID, spectrumID);
                            
            //
            // Write out the spectrum meta data 
            // and data based on conversion rules set by user...
            //
            // The purpose of this function is to write it to the xml file, but to do this it needs to 
            // compute the min and max acq times (i.e. range in xml terms).  
            // The write function will discard all the arrays in memory, but it is returning the
            // range to us here.
            //
            IRange chromtimerange = null;
            bool wroteSpectrumToFile = WriteSpectrumData(currentSpectrum, psetMsLevel, psetMSStorageMode, mschargeStateFilters, 
                                        msmschargeStateFilters, msPeakFilters, msmsPeakFilters, tofPeakFinder, out chromtimerange);
            if (wroteSpectrumToFile == true)
            {
                m_TotSpectraExported++;
                int tempMinScanNumberExported = 0;
                int tempMaxScanNumberExported = 0;

                // 
                // store the min/max.  This will be used as an appendexed string for the file name
                //
                IRange acqTimeRange = chromtimerange.Clone();
                // Need to do this wrapping of delay*
                // Mantis Bug 49923 - [Quant][BACH TOF]With Delay settings, file re delay cannot be exported.
                // Convert the whole thing to acqTime. As long as we're in meta-data we only have delayChange in units of minutes.
                double delayTime = ((IFXData)currentSpectrum).DelayTime;
                IUnitsConverter metaData = ((IXYData)(currentSpectrum)).AcquisitionMetaData;
                // The converter's delay setting is changed only for this conversion and is
                // restored in finally even if Convert throws.
                double savedDelayChange = FXDataBase.UnitConverterDelayChange(ref metaData, delayTime);
                try
                {
                    metaData.Convert(DataUnit.AcquisitionTime, DataUnit.ScanNumber, acqTimeRange);
                }
                finally
                {
                    FXDataBase.UnitConverterDelayRestore(metaData, savedDelayChange);
                }
                tempMinScanNumberExported = (int)acqTimeRange.Start;
                tempMaxScanNumberExported = (int)acqTimeRange.End;


                //
                // we need to keep track of what the range of the timespan is
                // so we can name the file appropriately
                //
                if (m_TotSpectraExported == 1)
                {
                    m_MinScanNumberExported = tempMinScanNumberExported;
                    m_MaxScanNumberExported = tempMaxScanNumberExported;
                }
                if (tempMinScanNumberExported < m_MinScanNumberExported)
                {
                    m_MinScanNumberExported = tempMinScanNumberExported;
                }
                if( tempMaxScanNumberExported > m_MaxScanNumberExported) 
                {
                    m_MaxScanNumberExported = tempMaxScanNumberExported;
                }
            }
        }
        catch 
        {
            //
            // first, make sure our object can be called from a subsequent function call
            // so that the cleanup can happen
            //
            m_bSpectraExportError = true;

            //
            // lastly we always want to cleanup
            //
            IMzDataExport thisAs = this;
            // Ending here restores the deisotope flags and closes the file before the error
            // propagates. The caller should not call End again.
            thisAs.EndExportingSpectrumData();
            throw;
        }
    }

    
    /// <summary>
    /// Call this method to let the export code know that we are done exporting and that it should
    /// close the final export file for this group of spectrum exportd
    /// </summary>
    void IMzDataExport.EndExportingSpectrumData()
    {
        // Valid only while a Begin is in effect. After Close these parameters are null.
        IPSetChargeStateAssignment mschargeStateFilters = m_PsetExportParms.MsChargeStateParameters;
        IPSetChargeStateAssignment msmschargeStateFilters = m_PsetExportParms.MsMsChargeStateParameters;

        //
        // 1. First restore the original values before the export so that the client can still
        // print out a report w/ spectrum values after the export.
        //
        mschargeStateFilters.Deisotope = m_bOrgMsDeisotopeValue;
        msmschargeStateFilters.Deisotope = m_bOrgMsMsDeisotopeValue;

        //
        // 2. Move the file from temp work space to the requested location if 
        //    defined defaults were to be used
        //
        StringBuilder appendFileName = new StringBuilder();
        appendFileName.Append(m_MinScanNumberExported.ToString(CultureInfo.InvariantCulture));
        appendFileName.Append("_");
        appendFileName.Append(m_MaxScanNumberExported.ToString(CultureInfo.InvariantCulture));
        try
        {
            if (m_bInitializedSpectraExport) 
            {
                EndDataWriting(m_PsetExportParms.UseDefaultFileName , appendFileName.ToString());                
            }
        }
        catch( XmlSchemaValidationException )
        {
            File.Delete(m_MzdataFileName);
            int percentComplete = 100; // send the final 100%
            NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", true), percentComplete);
            // While an earlier error is already propagating, the validation failure is swallowed.
            // Throwing it too would hide the first error.
            if (m_bSpectraExportError)
            {
                // already received an error in the middle of exporting...just ignore this as we do not want 
                //   two exceptions thrown
                Close();
                return;
            }
            else
            {
                Close();
				throw;
            }
        }

        int finalPercentComplete = 100; // send the final 100%
        NotifyFunctionProgress(ProgressStage.End, BaseUtilities.GetResourceString("MzDataWriter_STR_DONE_EXPORTINGFILE", true), finalPercentComplete);
        //
        // 3. if there were no errors in the middle of exporting
        // check if the chemstation file does not contain any spectra that meet criteria
        //
        if( (false == m_bSpectraExportError) && (m_TotSpectraExported <= 0) )
        {
            // Close comes before the throw because nothing after it would run.
            Close();
            BUF.ThrowUserMessageError(BaseDataAccessMessages.MZDATA_EXPORT_HAS_NO_SPECTRUM_EXPORTED );
        }        
        //
        // lastly we always want to cleanup
        //
        Close();
    }


    /// <summary>
    /// Allow clients to set/get the cancel indicator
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


    #region Progress Event Stuff

    /// <summary>
    /// Event that is fired back to the client to indicate progress.
    /// </summary>
    public event ProgressEventHandler ProgressEvent; 

    /// <summary>
    /// Handlers run on the exporting thread before the export continues, so a handler may set the
    /// cancel indicator and have it seen at the next spectrum.
    /// </summary>
    internal void NotifyFunctionProgress(ProgressStage stage, String message, int intPctComplete)
    {
        ProgressEventArgs progArgs = new ProgressEventArgs(stage, message, intPctComplete);
        // always call this synchroneously
        EventHelper.FireEventSynchronously(ProgressEvent, new object[] { this, progArgs });
    }    // eo NotifyFunctionProgress
    #endregion




    #region Private Helper Functions
    /// <summary>
    /// Runs peak finding on the spectrum and returns the result. A null charge-state set means no
    /// deisotoping.
    /// </summary>
    private IPeakList ConvertThresholdSpectumToPeakSpectrumFormat(IMassSpectrum spectrum, 
        IPSetChargeStateAssignment chargeStateFilters, IPSetPeakFilter peakFilters, IPSetTofPeakFinder tofPeakFinder)
    {
        IFXData massSpec = spectrum as IFXData;
        IPeakList peakList = null;
        FindPeaksMSParameters findPeaksMSAlgParams = new FindPeaksMSParameters();
        findPeaksMSAlgParams.ChargeStateParameters = chargeStateFilters;
        findPeaksMSAlgParams.PeakFilterParameters = peakFilters;
        findPeaksMSAlgParams.TOFParameters = tofPeakFinder;
        // Area and width are not written to mzData, so they are not computed.
        m_PeakFinder.DoArea = false; // optimizes away unnecessary calcs for mzdata
        m_PeakFinder.DoWidth = false; // optimizes away unnecessary calcs for mzdata
        ((IFindPeaks)m_PeakFinder).FindPeaks(massSpec, findPeaksMSAlgParams, ref peakList);
        return peakList;
    }
    
    /// <summary>
    /// Sets the working output path. With defaults it is a temporary name in the data folder,
    /// renamed later by EndDataWriting.
    /// </summary>
    private string GetMzDataFileNames(bool useDefaultDestination, string psetMzdataFileName, string dataFileName)
    {
        m_MzdataFileName = "";
        m_DataFilePath = "";
        m_DataFileName = MzDataWriter.SplitAnalysisPathAndName(dataFileName, out m_DataFilePath);
        // this strips off the trailing ".d" portion of the file name
        m_DataFileName = m_DataFileName.Substring(0, m_DataFileName.Length - 2); 
        StringBuilder newPath = new StringBuilder();
        if (useDefaultDestination) 
        {
            newPath.Append(m_DataFilePath);
            // The fixed temporary name means two default-destination exports into the same folder
            // at once would share one file.
            newPath.Append("TempMzdata123.mzdata.xml");
        }
        else
        {
            if (String.IsNullOrEmpty(psetMzdataFileName)) throw new ArgumentNullException("psetMzdataFileName");
            newPath.Append(psetMzdataFileName);
            string fileName = psetMzdataFileName.ToLower(CultureInfo.InvariantCulture);
            // The comparison is case-insensitive, so "out.MZDATA.XML" is used as is, while "out"
            // becomes "out.mzdata.xml".
            if( false == fileName.EndsWith(".mzdata.xml") )  // do not want a lower case have duplicate extensions wiht weird casing
            {
                newPath.Append(".mzdata.xml");
            }
        }
        m_MzdataFileName = newPath.ToString();

        return m_MzdataFileName;
    }

    private string InitializeDataWriting(IDataAccess dataAccess, IMassSpectrum firstSpectrum, int specCount, 
        DeviceType devType, bool useDefaultDestination, string psetMzdataFileName,
        bool computeDeisotope, MSStorageMode psetMSStorageMode)
    {
        bool bComputeDeisotope = computeDeisotope;
        bool bComputePrecursorMasses =  false;
        int ms2ChargeState = 0;
        string dataFullPath = dataAccess.DataFileName;
        string resultMzDataFileName = this.GetMzDataFileNames(useDefaultDestination, psetMzdataFileName, dataFullPath);
        // This records the version of the assembly that called this method, not necessarily this
        // one.
        Assembly assemblyLoc = Assembly.GetCallingAssembly();
        string AssemblyFlName = assemblyLoc.FullName;

        AssemblyName assemblyInfo = new AssemblyName(AssemblyFlName);
        Version ver = assemblyInfo.Version;
        string currSwVersion = ver.ToString();
        const string dataProcMethodVersion = "1.0";
        DataSet sampleinfo = ((ISample)dataAccess).GetSampleData( SampleCategory.Default);
        DataTableCollection columns = sampleinfo.Tables;
        // The sample data must contain at least one table. The first table is written as the
        // sample description.
        if (columns.Count < 1) throw new ArgumentOutOfRangeException("Sample information");
        DataTable sampleInfo = columns[0];

        IMassSpecDescription firstSpectrumDescription = firstSpectrum.Description;
        IMSDetails msMetaData = firstSpectrumDescription.MSDetails;
        double samplingPeriod = firstSpectrum.SamplingPeriod;

        m_MzDataWriter.BeginDataWriting(resultMzDataFileName, 
            dataFullPath, AssemblyFlName, currSwVersion, 
            dataProcMethodVersion,
            sampleInfo, bComputeDeisotope,bComputePrecursorMasses, ms2ChargeState,
            psetMSStorageMode, msMetaData, samplingPeriod, specCount, devType);
        return resultMzDataFileName;
    }

    /// <summary>
    /// Returns false, and writes nothing, when the spectrum's MS stage is excluded by the level
    /// setting. specTimeRange is then null.
    /// </summary>
    private bool WriteSpectrumData(IMassSpectrum spectrum, MSLevel psetMsLevel, 
        MSStorageMode psetMSStorageMode, IPSetChargeStateAssignment mschargeStateFilters,
        IPSetChargeStateAssignment msmschargeStateFilters, IPSetPeakFilter msPeakFilters,
        IPSetPeakFilter msmsPeakFilters, IPSetTofPeakFinder tofPeakFinder, out IRange specTimeRange)
    {
        specTimeRange = null;
        if( null == spectrum ) throw new ArgumentNullException();
        IMassSpecDescription massSpecDescription = spectrum.Description;
        IMSDetails msMetaData = massSpecDescription.MSDetails;
        int currentSpecTypePlayback = msMetaData.MSStage;
        MSStorageMode meta_psetMSStorageMode = msMetaData.MSStorageMode;

        bool bExportCurrentSpectrum = true;
        // MS keeps only stage 1, MSMS keeps only stages above 1, and All keeps every stage.
        if( psetMsLevel != MSLevel.All )
        {
            if ( (psetMsLevel == MSLevel.MS) && (currentSpecTypePlayback > 1) )
            {
                bExportCurrentSpectrum = false;
            }
            if ( (psetMsLevel == MSLevel.MSMS) && (currentSpecTypePlayback == 1) )
            {
                bExportCurrentSpectrum = false;
            }
        }

        bool bConvertedSpectrumToPeaks = false;
        double[] xArray = null;
        float[] yArray = null;
        //
        // let's get the export spectrum data and convert / prune as needed
        //
        IPeakList spectrumPeakList = null;

        if (bExportCurrentSpectrum == true)
        {
            IPSetChargeStateAssignment chargeStateFilters = mschargeStateFilters;
            IPSetPeakFilter peakFilters = msPeakFilters;

            // Stages above 1 use the MS/MS filters and charge-state settings, whatever level
            // filter is chosen.
            if (currentSpecTypePlayback > 1)
            {
                //
                // filters for MSMS
                //
                peakFilters = msmsPeakFilters;
                chargeStateFilters = msmschargeStateFilters;
            }

            bConvertedSpectrumToPeaks = false;
            if( psetMSStorageMode == MSStorageMode.PeakSpectrum )
            {
                // Deisotoping needs peak finding even for data that is already centroided. Without
                // it the charge-state set is dropped so peak finding does no charge assignment.
                if( chargeStateFilters.Deisotope )
                {
                    bConvertedSpectrumToPeaks = true;
                }
                else
                {
                    chargeStateFilters = null;
                }
                // need to convert profile to peak
                if( meta_psetMSStorageMode == MSStorageMode.ProfileSpectrum) 
                {
                    bConvertedSpectrumToPeaks = true;
                }
                // convert since we need to convert threshold/peak list
                if( bConvertedSpectrumToPeaks ) 
                {
                    spectrumPeakList = ConvertThresholdSpectumToPeakSpectrumFormat(spectrum, 
                        chargeStateFilters, peakFilters, tofPeakFinder); 
                }
                else
                {
                    //
                    // ..if already in threshold (peak) mode, then just truncated  based on 
                    // on user request
                    //
                    IFXArrayStore XYArrayStore = ((IFXData)spectrum).XYStore as IFXArrayStore;
                    xArray = XYArrayStore.GetXArray();
                    yArray = XYArrayStore.GetYArray();
                    // When no height or count filter is enabled, the stored peaks are written
                    // unchanged.
                    if ( (false == peakFilters.FilterTypeIsEnabled(PeakFilterType.PeakHeightAbs)) 
                        && (false == peakFilters.FilterTypeIsEnabled(PeakFilterType.PeakHeightPct)) 
                        && (false == peakFilters.FilterTypeIsEnabled(PeakFilterType.TopNPeaks)) )
                    {
                        // do nothing
                    }
                    else
                    {
                        double peakHeightAbsThreshold = 0.0;
                        double peakHeightPctThreshold = 0.0;

                        if( peakFilters.FilterTypeIsEnabled(PeakFilterType.PeakHeightAbs) )
                        {
                            peakHeightAbsThreshold = peakFilters.PeakHeightAbsThreshold;
                        }
                        if( peakFilters.FilterTypeIsEnabled(PeakFilterType.PeakHeightPct) )
                        {
                            peakHeightPctThreshold = peakFilters.PeakHeightPctThreshold;
                        }

                        bool topNPeaksOnly = false;
                        int topNPeaksCount = 0;
                        if( peakFilters.FilterTypeIsEnabled(PeakFilterType.TopNPeaks) )
                        {
                            topNPeaksOnly = true;
                            topNPeaksCount = (int)peakFilters.MaximumPeakCount;
                        }
                        BaseUtilities.FilterPeaks(ref xArray, ref yArray, 
                            peakHeightAbsThreshold, peakHeightPctThreshold,
                            topNPeaksOnly, topNPeaksCount);
                    }
                }
            }// end forcedmsmode is peakspectrum
            else
            //
            // processing for profile mode
            //
            {
                // Profile mode writes the stored arrays as they are, with no filtering or
                // deisotoping.
                IFXArrayStore XYArrayStore = ((IFXData)spectrum).XYStore as IFXArrayStore;
                xArray = XYArrayStore.GetXArray();
                yArray = XYArrayStore.GetYArray();
            } // end else profile mode
        } // end if (bExportCurrentSpectrum == true)

        //
        // lastly...write to the xml file...in  special cases where we are not 
        // seeteded to write out the spectrum...well the call will return immediately
        //
        if (bExportCurrentSpectrum == true)
        {
            XSamplingType xSamplingType = ((IXYStore)(((IFXData)spectrum)).XYStore).XSamplingType;
            // For delayed acquisitions this overall range already holds converted times, which the
            // caller relies on when deriving scan numbers.
            specTimeRange = massSpecDescription.OverallAcqTimeRange; // the overall acq range will have
            //the converted time range if the spectra within is in delayed mode 
            if (bConvertedSpectrumToPeaks)
            {
                if (spectrumPeakList == null) throw new ArgumentNullException("peaklist");
                m_MzDataWriter.WriteToMzDataFormat(xSamplingType, specTimeRange, msMetaData, spectrumPeakList, ref m_scanIdToSpecId);
            }
            else
            {
                if (xArray == null || yArray == null) throw new ArgumentNullException("xy arrays");
                m_MzDataWriter.WriteToMzDataFormat(xSamplingType, specTimeRange, msMetaData, xArray, yArray, ref m_scanIdToSpecId);
            }
        } // if (bExportCurrentSpectrum == true)
        return bExportCurrentSpectrum;
    }
    

    private void EndDataWriting(bool useDefaultDestination, string appendfileName)
    {
        // With no file name set, no header was written, so there is nothing to finish or move.
        if( null == m_DataFileName ) return; // false alarm

        m_MzDataWriter.EndDataWriting();
        
        //
        // if use requested defaults, then move the file from temp directory to the 
        // default destinations directory with appropriate extension
        //
        if (useDefaultDestination) 
        {
            StringBuilder targetPath = new StringBuilder(m_DataFilePath);
            targetPath.Append(m_DataFileName);
            // An empty suffix leaves just "<data name>.mzdata.xml". Otherwise it becomes, for
            // example, "Run1_5_120.mzdata.xml".
            if (appendfileName != "")
            {
                targetPath.Append("_");
                targetPath.Append(appendfileName);
            }
            // need to include dot extension
            targetPath.Append( "."  + m_MzdataFileExtension);
            string curMzDataFileName = targetPath.ToString();
            // don't over write if file already exists
            bool bFileExists = File.Exists(curMzDataFileName);
            // An existing file is never overwritten. A numbered name is chosen instead.
            if (bFileExists) curMzDataFileName = GetNewMzdataFileName(curMzDataFileName);
            File.Move(m_MzdataFileName, curMzDataFileName);
        }
    }

    /// <summary>
    /// Strips both ".xml" and ".mzdata", then counts from 1 until the name is free. For example,
    /// "Run1_5_120.mzdata.xml" becomes "Run1_5_120.1.mzdata.xml", then ".2.", and so on.
    /// </summary>
    private string GetNewMzdataFileName(string mzdataFileName)
    {
        string newMzdataFileName = mzdataFileName;
        int fileCounter = 0;
        // this strips off the extension of the file name
        string fileNameNoPathNoExt = Path.GetFileNameWithoutExtension(mzdataFileName);
        fileNameNoPathNoExt = Path.GetFileNameWithoutExtension(fileNameNoPathNoExt);
        do
        {
            fileCounter++;
            // The data folder is always used, which matches the default destination where this is
            // called.
            newMzdataFileName = m_DataFilePath + fileNameNoPathNoExt + "." + fileCounter.ToString(CultureInfo.InvariantCulture) + "." + m_MzdataFileExtension; 
        } while (File.Exists(newMzdataFileName)) ;

        return newMzdataFileName;
    }

    /// <summary>
    /// Returns the instance to its idle state after any export mode. Every public entry point calls
    /// this first, and every exit path calls it last.
    /// </summary>
    private void Close()
    {
        m_DataFilePath = null;
        m_DataFileName = null;
        m_MzdataFileName = null;
        // A fresh writer replaces the old one on every reset, so no document state from an earlier
        // or failed export reaches the next one.
        m_MzDataWriter = null;
        m_MzDataWriter = new MzDataWriter();
        m_DataAccess = null;
        m_PsetExportParms = null;
        m_MSFileinfo = null;
        m_bOrgMsDeisotopeValue = false;
        m_bOrgMsMsDeisotopeValue = false;
        m_bInitializedSpectraExport = false;
        m_TotSpectraToBeExported = 0;
        m_CurrentSpectraExportIter = 0;
        m_CurrentSpectraExportPercProgressComplete = 0;
        m_TotSpectraExported = 0;
        m_MinScanNumberExported = 0;
        m_MaxScanNumberExported = 0;
        m_bSpectraExportError = false;
        // Clearing the map here makes the duplicate scan-ID check in the whole-file export apply
        // to one export only.
        m_scanIdToSpecId.Clear();
    }
    #endregion
}
}
