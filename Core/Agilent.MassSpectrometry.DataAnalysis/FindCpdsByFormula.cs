using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using Agilent.MassSpectrometry.COMCLIENTLib;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAccess.TofCompoundDb;
using Agilent.MassSpectrometry.MSScan;

namespace Agilent.MassSpectrometry.DataAnalysis
{

    /// <summary>
    /// FindCpdsByFormula algorithm class
    /// </summary>
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        private CancelIndicator m_cancelIndicator;
        private int m_lastReportedPct;
        private int m_lastTgtIdFullyProcessed;
        private int m_batchStartTgt;
        private int m_batchEndTgt;
        private int m_maxEicExtractBatchSize;
        private int m_maxProfileMsBatchSize;
        private int m_maxCentroidMsBatchSize;
        private ICreateFXDataList m_fxDataCoreListCreator;
        private FbfParameters m_fbfp;
        private FbfInputData m_fbfData;
        private bool m_appHasNonStdUnits;
        private bool m_appHasNonStdDelay;
        private IPSetUnits m_psetAppUnits;
        private DeviceType m_msDeviceType;
        private IUnitsConverter m_unitConverter;
        private double m_originalMsDelayTime;
        private DataUnit m_originalRtDataUnit;
        private double m_originalConverterDelay;
        private Agilent.MassSpectrometry.AmrtScoreCalculator m_scoreCalculator;
        private bool m_databaseHasInvalidEntries;
        private bool m_doLogging;
        private int m_loggedTgtCount;
        private Stopwatch m_logStopWatch;
        private StreamWriter m_csvSw;
        private StreamWriter m_csvAllIonsLog;
        private int m_maxPosMz;
        private int m_maxNegMz;
        private bool m_classicAlgorithm;
        private bool m_clearRtIfUnused;

        /// <summary>
        /// Check whether the given data file qualifies for execution of this algorithm
        /// </summary>
        /// <param name="dataFile">Data access object</param>
        /// <returns>True if algorithm can be executed on the given data file else false</returns>
        public static bool IsAlgorithmApplicableForData(IDataAccess dataFile)
        {
            IBDAFileInformation fileInfo = dataFile.FileInformation;

            // GC data is accepted only from a quadrupole time-of-flight device. If the MS scan
            // information is missing, the file is rejected.
            if (fileInfo.SeparationTechnique == SeparationTechnique.GC)
            {
                if (fileInfo.MSScanFileInformation == null || fileInfo.MSScanFileInformation.DeviceType != DeviceType.QuadrupoleTimeOfFlight)
                {
                    return false;
                }

            }

            //Make sure data has mass spec
            if (fileInfo.IsMSDataPresent())
            {

                IBDAMSScanFileInformation msScanInfo = fileInfo.MSScanFileInformation;

                //and that scan data is present.
                if ((msScanInfo.ScanTypes & MSScanType.Scan) != 0)
                {

                    return true;

                }

            }

            return false;
        }

        /// <summary>
        /// Set the values in the ChromPeakFinderPset to the defaults used by this algorithm.
        /// </summary>
        /// <param name="pset">Parameter set to be modified</param>
        public static void SetToAlgorithmDefaults(IParameterSet pset)
        {
            PSetChromPeakFilter peakFilterPSet = pset as PSetChromPeakFilter;
            // Parameter sets of any other type are left unchanged.
            if (peakFilterPSet == null)
            {
                return;
            }

            peakFilterPSet.FilterOnHeight = true;
            peakFilterPSet.PeakHeightAbsThreshold = 1000;
            peakFilterPSet.MaximumPeakCount = 5;
            // The peak filter keeps at most 5 peaks. The height threshold of 1000 is set as well,
            // but the filter type chosen here is MaximumPeakCount.
            peakFilterPSet.PeakFilter = PeakFilterType.MaximumPeakCount;
        }

        /// <summary>
        /// Gets algorithm information common to this algorithm
        /// </summary>
        private static IAlgorithmInfo PartialAlgorithmInfo
        {
            get
            {
                // The info object is created once, on first use, and cached in a static field. The
                // lazy check is not synchronized.
                if (m_algoInfo == null)
                {
                    m_algoInfo = new AlgorithmInfo("Find Compound",
                                                   BaseUtilities.GetResourceString("ByFormula", true),
                                                   "1.0.0.0", "Agilent Technologies, Inc.",
                                                   new List<IParameterSet>());
                }

                return m_algoInfo;
            }
        }

        /// <summary>
        /// Gets algorithm information common to this algorithm when ISA mode is AVERAGE_CE
        /// </summary>
        private static IAlgorithmInfo PartialAlgorithmInfoAvgCe
        {
            get
            {
                // This is the same as PartialAlgorithmInfo, except that it also carries
                // SpectrumExtractDetails.AvgCe.
                if (m_algoInfoAvgCe == null)
                {
                    m_algoInfoAvgCe = new AlgorithmInfo("Find Compound",
                                   BaseUtilities.GetResourceString("ByFormula", true),
                                   "1.0.0.0", "Agilent Technologies, Inc.",
                                   new List<IParameterSet>(), SpectrumExtractDetails.AvgCe);
                }

                return m_algoInfoAvgCe;
            }

        }

        /// <summary>
        /// Gets algorithm information common to this algorithm when ISA mode is AVERAGE_FV
        /// </summary>
        private static IAlgorithmInfo PartialAlgorithmInfoAvgFv
        {
            get
            {
                // This is the same as PartialAlgorithmInfo, except that it also carries
                // SpectrumExtractDetails.AvgFv.
                if (m_algoInfoAvgFv == null)
                {
                    m_algoInfoAvgFv = new AlgorithmInfo("Find Compound",
                                   BaseUtilities.GetResourceString("ByFormula", true),
                                   "1.0.0.0", "Agilent Technologies, Inc.",
                                   new List<IParameterSet>(), SpectrumExtractDetails.AvgFv);
                }

                return m_algoInfoAvgFv;
            }

        }

       

        /// <summary>
        /// warning message for a data file that is not an all-ions data file
        /// </summary>
        public static string s_NotAllIonsFile
        {
            get
            {
                // The resource text is loaded on first access while the field is still empty, and
                // cached after that.
                if (m_strNotAllIonsFile == String.Empty || m_strNotAllIonsFile == String.Empty)
                {
                    m_strNotAllIonsFile = BaseUtilities.GetResourceString("AllIons_NotAllionsDataFile", true);
                }
                return m_strNotAllIonsFile;
            }
        }

        /// <summary>
        /// error message for a formula source that is not supported
        /// </summary>
        public static string s_FormulaSourceNotSupported
        {
            get
            {
                if (m_strFormulaSourceNotSupported == String.Empty || m_strFormulaSourceNotSupported == String.Empty)
                {
                    m_strFormulaSourceNotSupported = BaseUtilities.GetResourceString("AllIons_FormulaSourceNotSuported", true);
                }
                return m_strFormulaSourceNotSupported;
            }
        }

        /// <summary>
        /// flag string for a target that was manually disqualified
        /// </summary>
        public static string s_ManualDisQualified
        {
            get
            {
                // The resource string is loaded on first use and then reused.
                if (m_strManualDisQualified == String.Empty || m_strManualDisQualified == "")
                {
                    m_strManualDisQualified = BaseUtilities.GetResourceString("AllIons_ManualDQ", true);
                }
                return m_strManualDisQualified;
            }
        }
        
        /// <summary>
        /// flag string reported if, when ALL ions testing was done, the target was not QUALIFIED by ALL-ions
        /// </summary>
        public static string s_DisQualified
        {
            get
            {
                if (m_strDisQualified == String.Empty || m_strDisQualified == "")
                {
                    m_strDisQualified = BaseUtilities.GetResourceString("AllIons_NotConfirmed", true);
                }
                return m_strDisQualified;
            }
        }

        /// <summary>
        /// flag string used when targets ref Ions confirmed , but targets are not DisQualified 
        /// </summary>
        public static string s_RetryWithRefIon
        {
            get
            {
                if (m_strRetryRefIon == String.Empty || m_strRetryRefIon == "")
                {
                    m_strRetryRefIon = BaseUtilities.GetResourceString("AllIons_RetryWithRefIon", true);
                }
                return m_strRetryRefIon;
            }
        }

        /// <summary>
        /// flag string used to show target was QUALIFIED by ALL ions test
        /// </summary>
        public static string s_Qualified
        {
            get
            {
                if (m_strQualified == String.Empty || m_strQualified == "")
                {
                    m_strQualified = BaseUtilities.GetResourceString("AllIons_Confirmed", true);
                }
                return m_strQualified;
            }
        }

        /// <summary>
        /// Using the CPD fragment details and fragment result list, compute the results and return whether or not the Target should be/ not be
        /// Qualified in the TargetFlagString
        /// </summary>
        public static bool UpdateCpdWithAllIonsResults(ICompound cpd, IFragAllIonsResultList fragResultList)
        {
            bool bQualified = false;

            //Copy the number of hits that were confirmed
            cpd.FragmentIonsConfirmed = fragResultList.NumFragConfirmed;

            //The confirmed percentage
            if (fragResultList.NumFragIonEvaluated != 0)
            {
                // When no fragment ions were evaluated, the percent is left at whatever value the
                // compound already held. It is not set to zero.
                cpd.FragmentIonsConfirmedPercent = ((double)fragResultList.NumFragConfirmed / (double)fragResultList.NumFragIonEvaluated) * 100.0;
            }

            //Number of evaluated fragment ions
            cpd.FragmentIonsSpecified = fragResultList.NumFragIonEvaluated;

            //Fragment details
            CpdDetailsFindByFormula pCpdDet = cpd.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;
            Debug.Assert(pCpdDet != null); // The cpd should be of type FindCpdsByFormula
            // If the compound has no FindCpdsByFormula details, pCpdDet is null and this line
            // throws, because the assert only works in debug builds.
            ICpdFragmentDetails fragdets = pCpdDet.CpdFragDetails;

            int flagIdx;
            // The confirmed count and percent were just written to the compound. They must be set
            // before this call, because the decision reads them back from the compound.
            if (DoesFragmentsQualifyParent(cpd.FragmentIonsConfirmed, cpd.FragmentIonsConfirmedPercent, fragdets))
            {
                bQualified = true;

                //update Mean EIC Correlation Score
                if (!Double.IsNaN(fragResultList.AvgFragCoelutionScore))
                {
                    cpd.AvgColeutionScore = fragResultList.AvgFragCoelutionScore;
                }

                if (cpd.TgtFlagString != null)
                {
                    // flagString exists, remove the flagUnQualified if it exists
                    if (cpd.TgtFlagString.Contains(s_DisQualified))
                    {
                        flagIdx = cpd.TgtFlagString.IndexOf(s_DisQualified); ;
                        cpd.TgtFlagString = cpd.TgtFlagString.Remove(flagIdx, s_DisQualified.Length);
                        if (cpd.TgtFlagString.Length == 0)
                        {
                            cpd.TgtFlagString = s_Qualified;
                            cpd.TgtFlagSeverity = TgtFlagSeverity.NONE;
                        }
                    }

                    // The Qualified flag is added only when the string already holds some other
                    // flag. An empty string (not null) stays empty here, and the severity is not
                    // reset.
                    if (cpd.TgtFlagString.Contains(s_Qualified) == false && cpd.TgtFlagString.Length > 0)
                    {
                        // When the molecular ion is not optional, Qualified is appended after a
                        // ';' so the existing flags are kept. When it is optional, the string is
                        // replaced and only the RetryWithRefIon flag can survive.
                        if (fragdets.bMolecularIonOptional == false)
                        {
                            cpd.TgtFlagString += ";";  // add a delimiter between flags
                            cpd.TgtFlagString += s_Qualified;
                        }
                        else
                        {
                            if (cpd.TgtFlagString.Contains(s_RetryWithRefIon))
                            {
                                // add flagQualified
                                cpd.TgtFlagString = s_RetryWithRefIon + s_Qualified;
                            }
                            else
                            {
                                // add flagQualified
                                cpd.TgtFlagString = s_Qualified;
                            }
                        }

                        cpd.TgtFlagSeverity = TgtFlagSeverity.NONE;
                    }

                }
                else
                {
                    cpd.TgtFlagString = s_Qualified;
                }

            }
            else
            {
                // The target is UNQUALIFIED based on AllIons Qualification

                fragResultList.ParentCpdConfirmed = false;

                cpd.TgtFlagSeverity = TgtFlagSeverity.RESULTS_ONLY;

                if (cpd.TgtFlagString != null)
                {
                    // flagString exists, remove the flagQualified if it exists
                    if (cpd.TgtFlagString.Contains(s_Qualified))
                    {
                        // Removes only the first occurrence of the Qualified text. Any remaining
                        // text and delimiters stay as they are.
                        flagIdx = cpd.TgtFlagString.IndexOf(s_Qualified); ;
                        cpd.TgtFlagString = cpd.TgtFlagString.Remove(flagIdx, s_Qualified.Length);
                    }

                    // search flagString for 'flagDisQualified'
                    if (!cpd.TgtFlagString.Contains(s_DisQualified))
                    {
                        if (fragdets.bMolecularIonOptional == false)
                        {
                            // A ';' is added only when there is already some text, so the string
                            // never starts with a delimiter.
                            if (cpd.TgtFlagString.Length > 0)
                            { //If string already has something, its safe to add a speration character. Put it in before adding
                                cpd.TgtFlagString += ";";
                            }

                            cpd.TgtFlagString += s_DisQualified;
                        }
                        else
                        {
                            cpd.TgtFlagString = s_DisQualified;
                        }
                    }

                }
                else
                {
                    // When the flag string is null, += on a null string yields just the
                    // Disqualified text.
                    cpd.TgtFlagString += s_DisQualified;
                }
            }

            // Mark the results of an unqualified target by enclosing them in angle brackets
            var fbfResLst = cpd.ResultList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;

            // Indices of results whose formula has no angle bracket yet. They are taken before any
            // result is changed, so a result that is already wrapped is never wrapped a second
            // time when this runs again on the same target.
            var indxToRemove = ( from item in
                                    fbfResLst.Select((value, indx) => new { value, indx })
                                 where !(item.value.TargetFormula.Contains("<") ||
                                          item.value.TargetFormula.Contains(">"))
                                 select item.indx).ToList<int>();


            if (!bQualified)
            {
                for (int i = 0; i < indxToRemove.Count(); i++)
                {
                    var fbfResult = fbfResLst[indxToRemove[i]];
                    // Wraps the name and formula in angle brackets, for example "C6H12O6" becomes
                    // "<C6H12O6>". The name is passed through UndecoratedString first, so any
                    // decoration it already carries is dropped before the brackets are added.
                    fbfResult.DbCompoundName = string.Format(CultureInfo.CurrentUICulture, "<{0}>", FbfResult.UndecoratedString(fbfResult.DbCompoundName));
                    fbfResult.TargetFormula = string.Format(CultureInfo.CurrentUICulture, "<{0}>", fbfResult.TargetFormula);
                }
            }

            return bQualified;
        }

        /// <summary>
        /// 
        /// Given the parameters that define how the target is qualified, as described by the
        /// fragment details, return whether or not we consider the parent to be confirmed.
        /// 
        /// </summary>
        /// <param name="numConfirmed"></param>
        /// <param name="percentConfirmed"></param>
        /// <param name="fragDetails"></param>
        /// <returns></returns>
        private static bool DoesFragmentsQualifyParent(int numConfirmed, double percentConfirmed, ICpdFragmentDetails fragDetails)
        {
            // No confirmed fragments never qualifies the parent. A total of zero consolidated ions
            // also returns here, before the division below could divide by zero.
            if (numConfirmed == 0 || fragDetails.TotalConsolidatedFragIons == 0)
            {
                //Get out now, if no fragments confirmed, or it was desirable to eval 0 ions..., no reason to wast time.
                return false;
            }
            int fragsReqwithRefIon = 0;
            double percentReqWithRefIon = 0.0;
            if (fragDetails.bUseRefIon)
            {
                // With a reference ion, one more confirmed fragment is needed, and the percent is
                // worked out from that count. For example, 2 required fragments out of 6
                // consolidated ions gives 3 needed, which is 50 percent.
                fragsReqwithRefIon = fragDetails.NumOfConfFragRequired + 1;
                percentReqWithRefIon = (((double)fragsReqwithRefIon) / (double)fragDetails.TotalConsolidatedFragIons) * 100;
            }
            else
            {
                fragsReqwithRefIon = fragDetails.NumOfConfFragRequired;
                percentReqWithRefIon = fragDetails.ConfirmPercentThreshold;
            }
            // Only one test applies, chosen by BConfirmBasedOnAbsNum: either the absolute count or
            // the percent. The other value is computed but not used.
            bool qualifyParent = (((fragDetails.BConfirmBasedOnAbsNum == true) && (numConfirmed >= fragsReqwithRefIon))
            || ((fragDetails.BConfirmBasedOnAbsNum == false) && (percentConfirmed >= percentReqWithRefIon)));
            return qualifyParent;
        }

        /// <summary>
        ///  copy the confirmation state and notes of the all ions fragment info into the compound's fragment details
        /// </summary>
        /// <param name="fragInfoArray"></param>
        /// <param name="compound"></param>
        public static void MakeCpdFragDetailsConsistent(IFragmentIonInfo[] fragInfoArray, ICompound compound)
        {
            //Fragment details
            CpdDetailsFindByFormula pCpdDet = compound.GetCpdDetails(typeof(FindCpdsByFormula)) as CpdDetailsFindByFormula;
            Debug.Assert(pCpdDet != null); // The cpd should be of type FindCpdsByFormula
            ICpdFragmentDetails fragdets = pCpdDet.CpdFragDetails;

            //By the time the list info  gets here, the details should be the same. Check each incoming one against existing list and set.
            for (int gIndex = 0; gIndex < fragInfoArray.Length; gIndex++)
            {
                for (int fIndex = 0; fIndex < fragdets.FragIonProcessInfo.Length; fIndex++)
                {
                    // Fragments are matched on exact m/z equality, so values that differ only by
                    // rounding are not matched. Only the first matching fragment detail is updated
                    // for each incoming ion.
                    if (fragInfoArray[gIndex].MZ == fragdets.FragIonProcessInfo[fIndex].mz)
                    {
                        fragdets.FragIonProcessInfo[fIndex].ionConfirmed = fragInfoArray[gIndex].IonConfirmed;
                        fragdets.FragIonProcessInfo[fIndex].notes = fragInfoArray[gIndex].FragmentIonsNotes;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// gets boolean values from app.config file 
        /// </summary>
        /// <param name="keyname"></param>
        /// <returns></returns>
        private static bool GetFlagFromAppConfig(string keyname)
        {
            // A missing key means true. A value that is not a valid bool text makes
            // Convert.ToBoolean throw a FormatException.
            string value = ConfigurationManager.AppSettings[keyname];
            bool flagVal = true; //optimistic default
            if (value == null)
            {
                Trace.WriteLine(keyname + " not found in config file , using hardcode default :true");
            }
            else
            {
                flagVal = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                Trace.WriteLine(keyname + "=" + flagVal.ToString());
            }
            return flagVal;
        }

        /// <summary>
        /// gets thresholds from app config file
        /// </summary>
        /// <param name="keyname"></param>
        /// <returns></returns>
        private static double GetDbleThresholdFromAppConfig(string keyname)
        {
            string value = ConfigurationManager.AppSettings[keyname];
            // A missing key means 0.0, even though the trace message says the default is true. A
            // value that is not a number throws a FormatException.
            double threshold = 0.0;
            if (value == null)
            {
                Trace.WriteLine(keyname + " not found in config file , using hardcode default :true");
            }
            else
            {
                threshold = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                Trace.WriteLine(keyname + "=" + threshold.ToString());
            }
            return threshold;
        }

        /// <summary>
        /// Extend GetThresholdFromConfig to return Integer value as well
        /// </summary>
        private static double GetIntThresholdFromAppConfig(string keyname)
        {
            string value = ConfigurationManager.AppSettings[keyname];
            // The value is parsed as Int32 but returned as a double. A missing key means 0, and a
            // non-integer text such as "1.5" throws a FormatException.
            double threshold = 0;
            if (value == null)
            {
                Trace.WriteLine(keyname + " not found in config file , using hardcode default :true");
            }
            else
            {
                threshold = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                Trace.WriteLine(keyname + "=" + threshold.ToString());
            }
            return threshold;
        }

        /// <summary>
        /// Helper function to determine whether the target has eic-related error.
        /// Do not include external errors (like RT alignment errors) in the checking
        /// as these errors will be cleared by Target Quan in a later algo.
        /// </summary>
        /// <param name="errorFlag"></param>
        /// <returns></returns>
        private bool HasEicError(FbfErrorFlag errorFlag)
        {
            // Only EIC extraction errors count here. External errors such as RT alignment are left
            // out, because a later algorithm clears them.
            if (((errorFlag & FbfErrorFlag.NoEicExtractionDone) > 0)
                || ((errorFlag & FbfErrorFlag.NoSummedEicAvail) > 0)
                || ((errorFlag & FbfErrorFlag.NoEicForBestQualifier) > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Helper function to determine whether the target flag has any error by comparing the
        /// current FbfErrorFlag with the algorithm parameters to determine what should be regarded
        /// as an error when deciding whether the target is invalid.
        /// </summary>
        /// <param name="tgtFlag">The error flag of a single target</param>
        private bool HasAnyError(FbfErrorFlag tgtFlag)
        {
            // NoError means no flag bits are set, so this returns early before any bit tests.
            if (tgtFlag == FbfErrorFlag.NoError)
            {
                return false;
            }

            //Always regard these as errors
            if (((tgtFlag & FbfErrorFlag.NoEicExtractionDone) > 0)
                || ((tgtFlag & FbfErrorFlag.NoSummedEicAvail) > 0)
                || ((tgtFlag & FbfErrorFlag.NoEicForBestQualifier) > 0)
                || ((tgtFlag & FbfErrorFlag.NoMoleculeFeatures) > 0)
                || ((tgtFlag & FbfErrorFlag.NoAllFragIonsExtracted) > 0)
                || ((tgtFlag & FbfErrorFlag.NoChemFormula) > 0)
                || ((tgtFlag & FbfErrorFlag.NegativeFragmentMZ) > 0)
                || ((tgtFlag & FbfErrorFlag.NoQualifierMatchByEic) > 0)
                || ((tgtFlag & FbfErrorFlag.NoQualifierMatchByCcf) > 0))
            {
                return true;
            }

            //Depending on parameter missing H check whether any error needs to be set
            if (m_fbfp.MissingHAdductOption == FbFFlagOption.Reject && ((tgtFlag & FbfErrorFlag.MissingHAdduct) > 0))
            {
                return true;
            }

            //Depending on parameter m - n check whether any error needs to be set
            if (m_fbfp.MMinusNOption == FbFFlagOption.Reject)
            {
                if (((tgtFlag & FbfErrorFlag.HighMMinusNScore) > 0) || ((tgtFlag & FbfErrorFlag.MMinusNMatch) > 0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Helper function to check whether the target flag has MS errors.
        /// </summary>
        /// <param name="tgtFlag">Error flag for a concerned target</param>
        private bool HasMsError(FbfErrorFlag tgtFlag)
        {
            if (((tgtFlag & FbfErrorFlag.NoMoleculeFeatures) > 0)
                || ((tgtFlag & FbfErrorFlag.NoAllFragIonsExtracted) > 0)
                || ((tgtFlag & FbfErrorFlag.NoChemFormula) > 0)
                || ((tgtFlag & FbfErrorFlag.NoQualifierMatchByCcf) > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Helper function to check whether the target has any warnings by comparing the target
        /// flags with the algorithm parameters to determine what should be regarded as warnings
        /// when deciding whether the target is invalid.
        /// </summary>
        /// <param name="tgtFlag">Target flags of a single target</param>
        private bool HasAnyWarning(FbfErrorFlag tgtFlag)
        {
            if (tgtFlag == FbfErrorFlag.NoError)
            {
                return false;
            }
            if (((tgtFlag & FbfErrorFlag.OutsideErrorTolerance) > 0)
                || ((tgtFlag & FbfErrorFlag.MatchWithHighNoise) > 0))
            {
                return true;
            }

            //Depending on parameter missing H check whether any warning needs to be set
            if (m_fbfp.MissingHAdductOption == FbFFlagOption.Warn && ((tgtFlag & FbfErrorFlag.MissingHAdduct) > 0))
            {
                return true;
            }

            //Depending on parameter m - n check whether any warning needs to be set
            if (m_fbfp.MMinusNOption == FbFFlagOption.Warn)
            {
                if (((tgtFlag & FbfErrorFlag.HighMMinusNScore) > 0) || ((tgtFlag & FbfErrorFlag.MMinusNMatch) > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Helper function to get information on whether the target has any information available.
        /// </summary>
        /// <param name="tgtFlag">Target flags of a single target</param>
        private static bool HasAnyInfo(FbfErrorFlag tgtFlag)
        {
            // NoIsotopeRanking is the only flag treated as information.
            if ((tgtFlag & FbfErrorFlag.NoIsotopeRanking) > 0)
            {
                return true;
            }

            return false;
        }


    }
}
