/*
 * Removes user calibration from analyses whose name ends in .d or .D and that report user
 * calibration present, and deletes each one's MFE result file. IsCommandAllowed resolves the ids
 * to analyses, filters them and returns the matching list through data. DoSpecialized clears each
 * file in turn and turns any failure into user messages. The first failure is thrown as an
 * MSDAApplicationException, which ends the loop.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdClearRecalibrationInAnalysis")]
    public class CmdClearRecalibrationInAnalysis : QualCommandBase
    {
        private int[] m_analysisIds; 
        
        public CmdClearRecalibrationInAnalysis(AppManager appManager, int[] analysisIds)
            : base(appManager)
        {
            m_analysisIds = analysisIds;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, m_analysisIds, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // Only analyses that passed the suffix and user-calibration filter in IsCommandAllowed
            // are included.
            List<Analysis> peakFilesWithUserCalibration = (List<Analysis>)data;
            List<IUserMessage> msgs = new List<IUserMessage>();
            foreach (Analysis peakFile in peakFilesWithUserCalibration)
            {
                try
                {
                    System.Globalization.CompareInfo comparisonInfo = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
                    // The invariant-culture IsSuffix is case-sensitive with default options, hence
                    // the two checks; for example, "Run1.D" matches only the second.
                    if (comparisonInfo.IsSuffix(peakFile.Name, ".d") || comparisonInfo.IsSuffix(peakFile.Name, ".D"))
                    {
                        ((IUserCalibration)peakFile.DataAccess).ClearUserCalibration();
                        // The MFE result file is deleted only after the calibration has been
                        // cleared.
                        DeleteMFEResultFile(peakFile);
                    }
                }
                catch (Exception e)
                {
                    // Messages from an MSDAApplicationException are kept as they are; any other
                    // exception becomes a message with the analysis' abbreviated name and the
                    // exception text, and its stack trace as the details.
                    MSDAApplicationException appException = e as MSDAApplicationException;
                    if (appException != null)
                    {
                        msgs.AddRange(appException.UserMessages);
                    }
                    else
                    {
                        QualUserMessage genericMsg = new QualUserMessage(QualMessage.ClearCalibrationOfAnalysis_0_FailedWith_1,
                                                                         peakFile.AbbreviatedName, e.Message);
                        genericMsg.SetDetails(e.StackTrace);
                        msgs.Add(genericMsg);
                    }
                }

                // This test sits inside the loop, so the first failing analysis throws immediately
                // and the remaining ones are not processed.
                if (msgs.Count > 0)
                {
                    throw new MSDAApplicationException(msgs.ToArray());
                }
            }
        }

        public static bool IsCommandAllowed(AppManager appState, int[] analysisIds, out IUserMessage reasonIfNotAllowed, out object data)
        {
            List<Analysis> analysisToDeconvolute = GetAnalysisListToOperateStatic(appState, analysisIds);
            List<Analysis> peakFilesWithUserCalibration = new List<Analysis>();
            foreach (Analysis peakFile in analysisToDeconvolute)
            {
                // Null entries in the resolved list are skipped.
                if (peakFile != null)
                {
                    System.Globalization.CompareInfo comparisonInfo = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
                    if (comparisonInfo.IsSuffix(peakFile.Name, ".d") || comparisonInfo.IsSuffix(peakFile.Name, ".D"))
                    {
                        IUserCalibration calibrator = (IUserCalibration)peakFile.DataAccess;
                        if (calibrator.IsUserCalibrationPresent())
                        {
                            peakFilesWithUserCalibration.Add(peakFile);
                        }
                    }
                }
            }

            // When no analysis has user calibration, the command fails with
            // NoFilesHaveUserCalibration.
            if (peakFilesWithUserCalibration.Count <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoFilesHaveUserCalibration);
                data = null;
                return false;
            }

            reasonIfNotAllowed = null;
            data = peakFilesWithUserCalibration;
            return true;
        }
    }
}
