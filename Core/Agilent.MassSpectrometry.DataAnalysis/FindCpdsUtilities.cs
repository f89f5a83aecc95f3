using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  public class FindCpdsUtilities
  {
    /// <summary>
    /// Validate that this file is supported because it has this the MS data and MS devices supported for "Find by Formula".
    /// </summary>
    public static void ValidateMsDataPresence(IDataAccess dataAccess, bool requiresTofData, MSLevel requiredMsLevels)
    {
      ValidateMsDataPresence(dataAccess, requiresTofData, requiredMsLevels, 0);
    }

    /// <summary>
    /// Indicates whether the given data access is all ions data (with or without MS/MS data in it).
    /// </summary>
    /// <returns>A value indicating whether the passed data access is all ions data (with or without MS/MS data in it).</returns>
    public static bool HasAllIonSupport(IDataAccess dataAccess, out double lowEnergy, out double[] highEnergy, out bool bMultipleCEs, out bool allIonsData, out bool bEIOrCIdata)
    {
      lowEnergy = double.NaN;
      highEnergy = null;
      bMultipleCEs = false;

      allIonsData = false; // This will set to true if we detect that the data is all ions (MS+MS/MS).
      bEIOrCIdata = false; // This will set to true if we detect that the data is EI or CI (GC/MSD file).

      // All-ions detection goes first; the EI check further down only runs when this returns
      // false.
      bool isAllIonsData = IsThisAllIonsData(dataAccess, out lowEnergy, out highEnergy, out bMultipleCEs);
      if (isAllIonsData)
      {
        allIonsData = true;
        return true;
      }

      // Check if the data is EI or CI data (GC/MSD files).
      IBDAFileInformation fileInfo = dataAccess.FileInformation;
      IBDAMSScanFileInformation msFileInfo = fileInfo.MSScanFileInformation;

      // More than one scan type means mixed data, which is reported as neither all-ions nor EI.
      if (msFileInfo.ScanTypesInformationCount > 1)
        return false;

      if ((msFileInfo.ScanTypesInformationCount == 1) && (msFileInfo.ScanTypes != MSScanType.MS))
        return false;

      // Only EI is tested here, so CI data reaching this point returns false and leaves
      // bEIOrCIdata false.
      if (msFileInfo.IonModes == IonizationMode.EI)
      {
        bEIOrCIdata = true;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Indicates whether the given data access is all ions data (with or without MS/MS data in it).
    /// </summary>
    /// <returns>A value indicating whether the passed data access is all ions data (with or without MS/MS data in it).</returns>
    public static bool IsThisAllIonsData(IDataAccess dataAccess, out double lowEnergy, out double[] highEnergy, out bool bMultipleCEs)
    {
      lowEnergy = double.NaN;
      highEnergy = null;
      bMultipleCEs = false;

      ICoreList<double> retList = new CoreList<double>();

      IBDAFileInformation fileInfo = dataAccess.FileInformation;
      IBDAMSScanFileInformation msFileInfo = fileInfo.MSScanFileInformation;

      // Without fixed cycle length data the file cannot be all-ions; the out values keep NaN, null
      // and false.
      if (!msFileInfo.IsFixedCycleLengthDataPresent())
        return false;

      if (msFileInfo.ScanTypesInformationCount > 1)
        return false;

      if ((msFileInfo.ScanTypesInformationCount == 1) && (msFileInfo.ScanTypes != MSScanType.MS))
        return false;

      // See if data file uses cycle based high E 
      if (msFileInfo.DeviceType == DeviceType.QTOF)
      {
        // More than one collision energy on a Q-TOF means high energy scans are spread across the
        // cycle; the low energy is taken to be 0.
        if ((msFileInfo.CollisionEnergies).Count > 1)
        {
          // data contains cycle based high E
          List<double> listHighE = new List<double>();
          if ((msFileInfo.ScanTypes & MSScanType.MS) != MSScanType.None)
          {
            // data contains cycle based high E
            lowEnergy = 0;

            foreach (double energy in msFileInfo.CollisionEnergies)
            {
              // Every collision energy except 0 counts as a high energy. Example: energies {0, 20,
              // 40} give high energies [20, 40].
              if (energy != lowEnergy)
              {
                listHighE.Add(energy);
              }
            }

            listHighE.Sort();
            highEnergy = listHighE.ToArray();
            bMultipleCEs = true;

            return true;
          }
        }
        else
        {
          // get fragmentor voltages, applicable to qtof only
          if ((msFileInfo.FragmentorVoltages).Count > 1)
          {
            retList = msFileInfo.FragmentorVoltages;
          }
          else
            return false;
        }
      }

      if (msFileInfo.DeviceType == DeviceType.TOF)
      {
        if ((msFileInfo.FragmentorVoltages).Count <= 1)
          return false;

        retList = msFileInfo.FragmentorVoltages;
      }

      // After sorting, the smallest fragmentor voltage becomes the low energy and the rest become
      // the high energies. Example: {175, 100, 250} gives low 100 and high [175, 250].
      retList.Sort();
      lowEnergy = retList[0];

      // retList is empty when the device is neither QTOF nor TOF, and retList[0] above then
      // throws.
      highEnergy = new double[retList.Count - 1];
      for (int i = 0; i < retList.Count - 1; ++i)
        highEnergy[i] = retList[i + 1];

      return true;
    }

    /// <summary>
    /// Creates the BDA MSLevelScan spec filter required extracting the all ion high e spectrin.
    /// </summary>
    /// <param name="cpd"></param>
    /// <param name="cpdStart"></param>
    /// <param name="cpdEnd"></param>
    /// <returns></returns>
    public static IBDASpecFilter CreateSpecFilterForAllIonHighESpectrum(ICompound cpd, double cpdStart,
      double cpdEnd, DesiredMSStorageType storageType)
    {
      IResultAttributes resultAttrib = cpd;
      IUnitsAndPrecision retTimeUp = resultAttrib.UnitsAndPrecision(DataValueType.Double);
      IBDASpecFilter specFilter = new BDASpecFilter();

      specFilter.AverageSpectrum = true;
      specFilter.SpectrumType = SpecType.MSScanSpectrum;
      specFilter.SpectrumSubType = SpecSubType.AllIonProduct;
      specFilter.DesiredMSStorageType = storageType;
      specFilter.ExtractByCycle = false;

      IRange range = new MinMaxRange(cpdStart, cpdEnd);

      range.DataUnit = DataUnit.AcqTime;
      range.DataValueType = retTimeUp.DataValueType;
      specFilter.ScanRange = new IRange[] { range };
      specFilter.MSLevelFilter = MSLevel.MS;
      specFilter.MSScanTypeFilter = MSScanType.MS;
      specFilter.IonPolarityFilter = cpd.IonPolarity;

      return specFilter;
    }

    /// <summary>
    /// Validate that this file is supported because it has this the MS data and MS devices supported for "Find by Formula".
    /// </summary>
    public static void ValidateMsDataPresence(IDataAccess dataAccess, bool requiresTofData, MSLevel requiredMsLevels, double fragmentorVoltage)
    {
      string analysisFile = dataAccess.DataFileName;
      IBDAFileInformation fileInfo = dataAccess.FileInformation;

      // Make sure this is a TOF MS analysis file.
      if (!fileInfo.IsMSDataPresent())
      {
        throw new NotSupportedException("Cannot find MS compounds in " + analysisFile +
          " (it does not contain MS data).");
      }

      IBDAMSScanFileInformation msScanFileInfo = fileInfo.MSScanFileInformation;
      DeviceType device = msScanFileInfo.DeviceType;

      if (requiresTofData)
      {
        // Only QTOF and TOF count as TOF data here; every other device is refused when TOF data is
        // required.
        if (device != DeviceType.QTOF && device != DeviceType.TOF)
        {
          throw new NotSupportedException("Cannot find compounds in " + analysisFile +
            " (it does not contain TOF or Q-TOF data).");
        }
      }


      //validate for input fragmentor voltage if the input is not zero or negative.
      if (fragmentorVoltage > 0)
      {
        // This lookup does not change the outcome; a voltage missing from the file is not rejected
        // here.
        bool hasFragmVoltage = msScanFileInfo.FragmentorVoltages.Contains(fragmentorVoltage);

      }

      // Check to see that the file has the requested MSLevels.
      MSLevel fileMsLevel = msScanFileInfo.MSLevel;
      bool levelFound = false;

      // A file whose level is All satisfies a request for MS or MS/MS. A request for All needs a
      // file with All, and any other requested value never matches.
      switch (requiredMsLevels)
      {
        case MSLevel.MS:
          if (fileMsLevel == MSLevel.MS ||
           fileMsLevel == MSLevel.All)
          {
            levelFound = true;
          }
          break;
        case MSLevel.MSMS:
          if (fileMsLevel == MSLevel.MSMS ||
           fileMsLevel == MSLevel.All)
          {
            levelFound = true;
          }
          break;
        case MSLevel.All:
          if (fileMsLevel == MSLevel.All)
          {
            levelFound = true;
          }
          break;
      }

      if (!levelFound)
      {
        string attemptedLevels = BaseUtilities.GetEnumString(requiredMsLevels, true);
        // All is spelled out for the user message rather than using the enum's display text.
        if (requiredMsLevels == MSLevel.All)
        {
          attemptedLevels = "MS and MS/MS";
        }
        UserMessage userMessage = new UserMessage(
          0,
          string.Empty,
          ProgramModule.MSLib,
          FindCpdsMessages.FindCpdUtilities_Msg_WrongLevel,
          Environment.NewLine,
          attemptedLevels + Environment.NewLine,
          analysisFile);
        throw new MSDAApplicationException(userMessage);
      }
    }

    /// <summary>
    /// Validates that the microTOF-Q data contains MS data and the desired MS storage type
    /// exists for the desired levels, and then gets the protected chromatogram.
    /// </summary>
    public static DesiredMSStorageType GetStorageTypeToUse(IDataAccess dataAccess, IonPolarity ionPolarity, bool requiresTofData, MSLevel requiredMsLevels, out IMSChromatogram representativeTic)
    {
      return GetStorageTypeToUse(dataAccess, ionPolarity, requiresTofData, requiredMsLevels, 0, out representativeTic);
    }

    /// <summary>
    /// Finds the largest MS TIC in each segment of each storage mode and stores it 
    /// if its from a mode we are trying to check for. Then stores most extreme mode and determines 
    /// whether all the segments have the same mode. 
    /// </summary>
    /// <param name="dataAccess">The dataAccess of an analysis file for FindCompounds.</param>
    /// <param name="ionPolarity">The polarity of the compounds being searched.</param>
    /// <param name="requiresTofData">key to display messages that asks for TOF data.</param>
    /// <param name="requiredMsLevels">msLevel 0 is MS and msLevel 1 is MSMS</param>
    /// <param name="requiredFragmentorVoltage">fragmentor voltage.</param>
    /// <param name="representativeTic">the largest TIC of the type provided</param>
    /// <returns>The storage type to use: profile or peak.</returns>
    public static DesiredMSStorageType GetStorageTypeToUse(IDataAccess dataAccess, IonPolarity ionPolarity, bool requiresTofData, MSLevel requiredMsLevels, double requiredFragmentorVoltage, out IMSChromatogram representativeTic)
    {

      string analysisFile = dataAccess.DataFileName;
      IBDAFileInformation fileInfo = dataAccess.FileInformation;
      IBDAMSScanFileInformation msScanFileInfo = fileInfo.MSScanFileInformation;

      representativeTic = null;
      // Validation comes first, so a file without the needed MS data or levels throws here before
      // any chromatogram is read.
      ValidateMsDataPresence(dataAccess, requiresTofData, requiredMsLevels, requiredFragmentorVoltage);

      DesiredMSStorageType desiredStorageMode = dataAccess.DesiredMSStorageTypeToUse;
      MSStorageMode spectraFormat = msScanFileInfo.SpectraFormat;

      // The "profile if possible, else peak" default is handled the same way as "prefer profile".
      if (desiredStorageMode == DesiredMSStorageType.ProfileIfPossibleElsePeak)
      {
        // This is the 'default' - meaning in Find By Formation, we need to decide what storage type to use.
        desiredStorageMode = DesiredMSStorageType.ProfilePreferred;
      }

      DesiredMSStorageType highestMode = DesiredMSStorageType.NotApplicable;

      //check if user has selected single mode. "Profile" or "Peak"
      if (desiredStorageMode == DesiredMSStorageType.ProfileOnly ||
        desiredStorageMode == DesiredMSStorageType.PeakOnly)
      {
        // Validates that the the desired storage mode can be read successfully.
        highestMode = CheckForDesiredSingleMode(dataAccess, ionPolarity,
            requiredMsLevels, requiredFragmentorVoltage, ref representativeTic, desiredStorageMode);
      }
      //check if user has selected "prefer profile" or "prefer peak".
      else if (desiredStorageMode == DesiredMSStorageType.ProfilePreferred ||
          desiredStorageMode == DesiredMSStorageType.PeakPreferred)
      {
        // Validates that is some time segments don't have the requested storage mode, it will fall back
        // to something else, and if that is the case it will throw an exception.
        highestMode = CheckForPreferredMode(dataAccess, ionPolarity,
            requiredMsLevels, requiredFragmentorVoltage, ref representativeTic, desiredStorageMode);
      }
      else
      {
        throw new Exception("Unexpected DesiredMSStorageMode " + desiredStorageMode.ToString());
      }

      // If none of the chromatograms are of the desired storage mode,
      // null will be returned from CheckForMode.
      if (representativeTic == null)
      {
        string desiredStorageModeString = BaseUtilities.GetEnumString(highestMode, true);
        UserMessage userMessage = new UserMessage(
        0,
        string.Empty,
        ProgramModule.MSLib,
        FindCpdsMessages.FindCpdUtilities_Msg_NoChromOfStorageType,
          string.Empty,
          Environment.NewLine,
          desiredStorageModeString + Environment.NewLine,
          analysisFile);
        throw new MSDAApplicationException(userMessage);
      }
      return highestMode;

    }

    /// <summary>
    /// Simplifies getting the time segment info.
    /// </summary>
    public static void GetTimeSegmentInfo(IDataAccess dataAccess, out int[] tsIdArray, out IRange[] tsRangeArray, out int[] tsScanCountArray)
    {
      // Get the number of scans
      IBDAFileInformation fileInfo = dataAccess.FileInformation;

      // Each of the three arrays holds one entry per time segment ID, in the order
      // GetTimeSegmentsIDArray returns them.
      tsIdArray = dataAccess.GetTimeSegmentsIDArray();
      tsRangeArray = new IRange[tsIdArray.Length];
      tsScanCountArray = new int[tsIdArray.Length];
      for (int i = 0; i < tsIdArray.Length; i++)
      {
        //get ts id, start and stop time, and number of scans in that time segment
        tsRangeArray[i] = dataAccess.GetTimeSegmentDetails(tsIdArray[i], out tsScanCountArray[i]);
      }
    }

    /// <summary>
    /// Finds the largest MS TIC in each segment of each and specie PROFILE MS TIC is checked for first.
    /// algorithms check for profile MS in each time segment and if it is found it will perform a change
    /// to the protected chromatograms, and represnetative TIC that is passed in will point to this larger
    /// TIc in each segment. If a PROFILE TIC is not found it will check for a PEAK TIC.
    /// </summary>
    /// <param name="dataAccess">The dataAccess of an analysis file for FindCompounds.</param>
    /// <param name="ionPolarity">The polarity of the compounds being searched.</param>
    /// <param name="requiredMsLevels">msLevel 0 is MS and msLevel 1 is MSMS</param>
    /// <param name="requiredFragmentorVoltage">fragmentor voltage.</param>
    /// <param name="representativeTic">the largest MS TIC of the type is equal to at least one time segment; also performs the protected chromatogram call.</param>
    /// <returns>profile, peak, or N/A</returns>
    private static DesiredMSStorageType CheckForPreferredMode(IDataAccess dataAccess, IonPolarity ionPolarity, MSLevel requiredMsLevels, double requiredFragmentorVoltage, ref IMSChromatogram representativeTic, DesiredMSStorageType desiredMode)
    {
      IPSetExtractChrom extChromPSet;
      List<IChromatogram> chromList = new List<IChromatogram>();

      //calls to create the pset
      extChromPSet = CreateTICExtractionPSet(ionPolarity, requiredMsLevels, requiredFragmentorVoltage, DesiredMSStorageType.ProfileOnly);

      int[] tsIdArray;
      IRange[] tsRangeArray;
      int[] tsScanCountArray;

      GetTimeSegmentInfo(dataAccess, out tsIdArray, out tsRangeArray, out tsScanCountArray);

      // array sorted so that the widest time segments are processed first.
      // if user has selected "Prefer" any time segment where the type isn't found,
      // it is helpful to have that information so we can throw an exception.
      Array.Sort(tsRangeArray, tsIdArray, new RangeComparer(SortDirection.Descending));

      DesiredMSStorageType mostExtremeMode = DesiredMSStorageType.NotApplicable;

      for (int tsCount = 0; tsCount < tsIdArray.Length; tsCount++)
      {
        // Get the scan numbers for this particular time segment
        int currentTimeSegmentID = tsIdArray[tsCount];
        int scanCount;

        //plot profile in all segments
        IRange scanRange = new MinMaxRange(0, 0);
        scanRange = dataAccess.GetTimeSegmentDetails(currentTimeSegmentID, out scanCount);
        scanRange.DataUnit = DataUnit.AcqTime;
        scanRange.DataValueType = DataValueType.Double;
        extChromPSet.ScanRange = scanRange;

        // set to profile
        extChromPSet.DesiredMSStorage = DesiredMSStorageType.ProfileOnly;
        // get profile chromatograms in time segment
        IChromatogram[] chromArray = dataAccess.ReadChromatogram(extChromPSet);

        #region Process chromArray

        // this is the size of the largest 
        double largestChromatogramSize = 0;
        // Profile chromatograms count only if they have points and a YMax above YMin, so flat
        // all-zero traces are skipped.
        if (chromArray != null && chromArray.Length > 0)
        {
          //find the largest MS chromatogram that has data not all zeros
          for (int i = 0; i < chromArray.Length; i++)
          {
            IFXLimits lims = chromArray[i].Limits;
            if (lims.Count > 0 && (lims as IXYLimits).YMax > (lims as IXYLimits).YMin)
            {
              // chromList is never cleared, so entries from earlier segments stay in it on later
              // iterations.
              chromList.Add(chromArray[i]);
              if (lims.Count > largestChromatogramSize)
              {
                largestChromatogramSize = lims.Count;
                representativeTic = chromArray[i] as IMSChromatogram;
              }
            }
          }
        }

        #endregion

        //if user wants profile or profile is priority we can skip
        //centroided check.
        if (desiredMode == DesiredMSStorageType.ProfileOnly ||
          desiredMode == DesiredMSStorageType.ProfilePreferred)
        {
          if (chromList.Count > 0)
          {
            mostExtremeMode = DesiredMSStorageType.ProfileOnly;
          }
        }

        // Reached when peak mode is preferred, or when no usable profile chromatogram exists; peak
        // chromatograms are then read for this segment.
        if (mostExtremeMode == DesiredMSStorageType.NotApplicable)
        {
          // reset
          extChromPSet.DesiredMSStorage = DesiredMSStorageType.PeakOnly;
          // get peak chromatograms in time segment
          chromArray = dataAccess.ReadChromatogram(extChromPSet);

          if (chromArray != null && chromArray.Length > 0)
          {
            //find the largest MS chromatogram that has data not all zeros
            for (int i = 0; i < chromArray.Length; i++)
            {
              IFXLimits lims = chromArray[i].Limits;
              if (lims.Count > 0 && (lims as IXYLimits).YMax > (lims as IXYLimits).YMin)
              {
                chromList.Add(chromArray[i]);
              }
            }
          }

          List<IChromatogram> peakList = new List<IChromatogram>();
          foreach (IMSChromatogram chrom in chromList)
          {
            MSStorageMode storageType = chrom.Description.MSDetails.MSStorageMode;
            // Chromatograms that match the preferred storage mode are used first; if there are
            // none, every usable chromatogram is considered.
            if ((storageType == MSStorageMode.Peak && desiredMode == DesiredMSStorageType.PeakPreferred) ||
              storageType == MSStorageMode.Profile && desiredMode == DesiredMSStorageType.ProfilePreferred)
            {
              peakList.Add(chrom);
            }
          }

          if (peakList.Count == 0)
          {
            peakList = chromList;
          }

          largestChromatogramSize = 0;
          // this is the size of the largest chromatogram
          foreach (IMSChromatogram chrom in peakList)
          {
            if (chrom.Limits.Count > largestChromatogramSize)
            {
              largestChromatogramSize = chrom.Limits.Count;
              representativeTic = chrom;
              MSStorageMode storageType = chrom.Description.MSDetails.MSStorageMode; ;

              // Storage modes other than Peak and Profile are treated as Profile.
              switch (storageType)
              {
                case MSStorageMode.Peak:
                  mostExtremeMode = DesiredMSStorageType.PeakOnly;
                  break;
                case MSStorageMode.Profile:
                  mostExtremeMode = DesiredMSStorageType.ProfileOnly;
                  break;
                default:
                  mostExtremeMode = DesiredMSStorageType.ProfileOnly;
                  break;
              }
            }
          }
        }
        // this if returns so we don't need an else
        if (mostExtremeMode != DesiredMSStorageType.NotApplicable)
        {
          //in case mostExtremeMode is peak, will either by here or in previous if loop.
          extChromPSet.DesiredMSStorage = mostExtremeMode;

          // Once a mode is picked, the TIC is read again over the whole run (0 to double.MaxValue)
          // in that mode, and that read replaces the per-segment TIC.
          IMinMaxRange timeRange = extChromPSet.ScanRange as IMinMaxRange;
          timeRange.Min = 0;
          timeRange.Max = double.MaxValue;
          chromArray = dataAccess.ReadChromatogram(extChromPSet);
          representativeTic = chromArray[0] as IMSChromatogram;
          // Leaves after the first segment that gives a mode; since segments are widest first,
          // that is the widest segment with usable data.
          break; // you have to break so you don't continue on to the next time segment.
        }
      }

      // if it were profile we would constantly override it.
      if (mostExtremeMode == DesiredMSStorageType.NotApplicable)
      {
        // A TIC set in an earlier pass is dropped when no mode was settled, so the caller's null
        // check fires.
        representativeTic = null;
      }
      return mostExtremeMode;
    }

    /// <summary>
    /// Sets up a PSet to get MS TIC chromatograms to validate desired storage mode. If the storage mode desired by the user by user is not
    /// produced by firehose or smartfrag, or file was aquired from microTOf, or microTOF this function
    /// will produce an usermessage throw so an assert doesn't occur.
    /// </summary>
    /// <param name="dataAccess">The dataAccess of an analysis file for FindCompounds.</param>
    /// <param name="ionPolarity">The polarity of the compounds being searched.</param>
    /// <param name="requiredMsLevels">msLevel 0 is MS and msLevel 1 is MSMS</param>
    /// <param name="requiredFragmentorVoltage">fragmentor voltage.</param>
    /// <param name="representativeTic">the largest MS TIC of the type is equal to at least one time segment; also performs the protected chromatogram call.</param>
    /// <returns></returns>
    private static DesiredMSStorageType CheckForDesiredSingleMode(IDataAccess dataAccess, IonPolarity ionPolarity, MSLevel requiredMsLevels, double requiredFragmentorVoltage, ref IMSChromatogram representativeTic, DesiredMSStorageType desiredMode)
    {
      DesiredMSStorageType mostExtremeMode = desiredMode;

      IPSetExtractChrom extChromPSet;

      //calls to create the pset
      extChromPSet = CreateTICExtractionPSet(ionPolarity, requiredMsLevels, requiredFragmentorVoltage, mostExtremeMode);

      IChromatogram[] chromArray = dataAccess.ReadChromatogram(extChromPSet);

      // An empty or null read throws a plain Exception here, not a user message.
      if (chromArray == null || chromArray.Length == 0)
      {
        throw new Exception("Could not read a MS chromatogram of the desire storage type (" + mostExtremeMode.ToString() + ")");
      }

      double largestChromatogramSize = 0;
      for (int i = 0; i < chromArray.Length; i++)
      {
        IMSChromatogram chrom = chromArray[i] as IMSChromatogram;
        IFXLimits lims = chrom.Limits;
        // The largest chromatogram that is not flat wins, and the returned mode comes from that
        // chromatogram's own storage mode, not from the requested one.
        if (lims.Count > largestChromatogramSize && (lims as IXYLimits).YMax > (lims as IXYLimits).YMin)
        {
          largestChromatogramSize = lims.Count;
          representativeTic = chrom;
          MSStorageMode storageType = representativeTic.Description.MSDetails.MSStorageMode;
          switch (storageType)
          {
            case MSStorageMode.Peak:
              mostExtremeMode = DesiredMSStorageType.PeakOnly;
              break;
            case MSStorageMode.Profile:
              mostExtremeMode = DesiredMSStorageType.ProfileOnly;
              break;
            default:
              mostExtremeMode = DesiredMSStorageType.ProfileOnly;
              break;
          }
        }
      }
      return mostExtremeMode;
    }

    /// <summary>
    /// Creates the Extract Chromatogram PSet that is used to get the MS TIC chromatogram (s) that contain essential information
    /// for FindCompounds
    /// </summary>
    /// <param name="ionPolarity">The polarity of the compounds being searched.</param>
    /// <param name="requiredMsLevels">msLevel 0 is MS and msLevel 1 is MSMS</param>
    /// <returns>The created Extract Chromatogram PSet.</returns>
    public static IPSetExtractChrom CreateTICExtractionPSet(IonPolarity ionPolarity,
      MSLevel requiredMsLevels, DesiredMSStorageType storageType)
    {
      return CreateTICExtractionPSet(ionPolarity, requiredMsLevels, 0, storageType);
    }

    /// <summary>
    /// Creates the Extract Chromatogram PSet that is used to get the TIC chromatograms that contain precursor masses
    /// for FindCompounds.
    /// </summary>
    /// <param name="ionPolarity">The polarity of the compounds being searched.</param>
    /// <param name="requiredMsLevels">msLevel 0 is MS and msLevel 1 is MSMS</param>
    /// <param name="requiredFragmentorVoltage">fragmentor voltage.</param>
    /// <returns>The created Extract Chromatogram PSet.</returns>
    public static IPSetExtractChrom CreateTICExtractionPSet(IonPolarity ionPolarity,
      MSLevel requiredMsLevels, double requiredFragmentorVoltage, DesiredMSStorageType storageType)
    {
      PSetExtractChrom extChromPSet = null;

      extChromPSet = new PSetExtractChrom();
      extChromPSet.ChromatogramType = ChromType.TotalIon;
      // All filters start empty so the TIC covers every mass, m/z, fragmentor voltage and scan
      // time unless set otherwise below.
      extChromPSet.IncludeMassRanges.SetEmpty();
      extChromPSet.IonizationMode = IonizationMode.NotSpecified;
      extChromPSet.FragmentorVoltage.SetEmpty();
      extChromPSet.IonPolarityFilter = ionPolarity;
      extChromPSet.DesiredMSStorage = storageType;
      extChromPSet.MzOfInterestFilter.SetEmpty();
      extChromPSet.ScanRange.SetEmpty();
      extChromPSet.MSLevelFilter = requiredMsLevels;
      // MS maps to AllMS and MSMS to AllMSN; any other level, All included, gets both.
      if (requiredMsLevels == MSLevel.MS)
      {
        extChromPSet.MSScanTypeFilter = MSScanType.AllMS;
      }
      else if (requiredMsLevels == MSLevel.MSMS)
      {
        extChromPSet.MSScanTypeFilter = MSScanType.AllMSN;
      }
      else // All
      {
        extChromPSet.MSScanTypeFilter = MSScanType.AllMS | MSScanType.AllMSN;
      }

      // Zero or a negative value leaves the fragmentor filter empty; a positive one limits it to
      // exactly that voltage.
      if (requiredFragmentorVoltage > 0)
      {
        IRange fragmentorRange = new MinMaxRange(requiredFragmentorVoltage, requiredFragmentorVoltage);
        extChromPSet.FragmentorVoltage = fragmentorRange;
      }

      return extChromPSet;
    }

    /// <summary>
    /// Throws a standardized user message for the specified text resource.
    /// </summary>
    internal static void ThrowUserMessage(FindCpdsMessages messageKey, Exception innerException = null)
    {
      MSDAApplicationException exception = null;
      UserMessage message = new UserMessage(0,
          string.Empty,
          ProgramModule.MSLib,
          messageKey);
      // The inner exception is attached only when there is one; the message is the same either
      // way.
      if (innerException != null)
      {
        exception = new MSDAApplicationException(message, innerException);
      }
      else
      {
        exception = new MSDAApplicationException(message);
      }

      throw exception;
    }

    /// <summary>
    /// The peak of a chromatogram too short for the integrators: one peak over all its points,
    /// apex at the largest, area the trapezoid sum (x in minutes, area in counts x seconds as the
    /// integrators give it) down to a baseline at zero, which the plot fills the peak down to; an
    /// empty list for a chromatogram without a positive point.
    /// </summary>
    internal static IPeakList WholeChromatogramPeak(IChromatogram chromatogram)
    {
      IFXArrayStore store = chromatogram.XYStore as IFXArrayStore;
      ChromPeakList<ChromPeak> peaks = new ChromPeakList<ChromPeak>();
      if (store == null || store.Count == 0)
      {
        return peaks;
      }
      double[] x = store.GetXArray();
      float[] y = store.GetYArray();
      int apex = 0;
      for (int i = 1; i < y.Length; i++)
      {
        if (y[i] > y[apex])
        {
          apex = i;
        }
      }
      if (y[apex] <= 0)
      {
        return peaks;
      }
      double area = 0;
      for (int i = 1; i < x.Length; i++)
      {
        area += 0.5 * (y[i] + y[i - 1]) * (x[i] - x[i - 1]) * 60.0;
      }
      ChromPeak peak = new ChromPeak();
      peak.CenterX = x[apex];
      peak.Height = y[apex];
      peak.MaxY = y[apex];
      peak.Area = area;
      peak.StartX = x[0];
      peak.EndX = x[x.Length - 1];
      peak.StartIndex = 0;
      peak.EndIndex = x.Length - 1;
      peak.BaselineCoefficients = new double[] { 0.0 };
      peaks.Add(peak);
      return peaks;
    }

    /// <summary>
    /// Update the processing history in the result object
    /// </summary>
    /// <param name="resultObject">The result object to have its processing history updated.</param>
    /// <param name="desc">The description used for the processing history.</param>
    /// <param name="algorithmInfo">The information about the algorithm that was run.</param>
    public static void UpdateProcessingHistoryInfoOnly(
      IFXData resultObject, IDescription desc, IAlgorithmInfo algorithmInfo)
    {
      // All three arguments are required; any null throws before the history is touched.
      if (resultObject == null || desc == null || algorithmInfo == null)
      {
        throw new ArgumentNullException("Input parameter null reference.");
      }

      List<IFXData> incomingDataList = new List<IFXData>();
      incomingDataList.Add(resultObject);
      XYProcessingHistory.CreateAndFillProcessingHistory(
        algorithmInfo, desc, incomingDataList, resultObject);

      // The history is information only (not eligible for interpolation): the result is its own
      // input, which CreateAndFillProcessingHistory records as an info-only step.
    }

    /// <summary>
    /// Finds the EIC of the compound from an msChromList. Since the compound
    /// time range is now much smaller than the TIC, mseflags differ.
    /// </summary>
    public static IMSChromatogram FindCpdEIC(IMSChromatogram[] msChromList, ICompound cpd)
    {
      IMSChromatogram eicChrom = null;

      // Null or empty input, or a null compound, gives null instead of throwing.
      if (msChromList == null || msChromList.Length == 0 || cpd == null)
      {
        return null;
      }

      for (int i = 0; i < msChromList.Length; ++i)
      {
        IMSChromDescription desc = msChromList[i].Description;
        if (desc != null && desc.ScanRange != null)
        {
          // The first chromatogram whose scan range differs from the compound's start or end time
          // is returned; descriptions or scan ranges that are null are skipped.
          if (desc.ScanRange.Start != cpd.StartTime || desc.ScanRange.End != cpd.EndTime)
          {
            eicChrom = msChromList[i];
            return eicChrom;
          }
        }
      }

      // Can't find a EIC in this msChromList
      return null;
    }

  }
}
