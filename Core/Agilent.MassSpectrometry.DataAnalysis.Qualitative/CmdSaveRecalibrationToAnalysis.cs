using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Recalibrates an analysis
	/// </summary>
	[CommandClass("CmdSaveRecalibrationToAnalysis")]
    public class CmdSaveRecalibrationToAnalysis : QualCommandBase
    {
		private IPSetTofCalibration m_tofCalibration;
		private int[] m_analysisIds;

        /// <summary>
        /// Constructor to recalibrate a set of analyses
        /// </summary>
        /// <param name="tofCalibration"></param>
        /// <param name="analysisIds"></param>
		public CmdSaveRecalibrationToAnalysis(AppManager appManager, IPSetTofCalibration tofCalibration, int [] analysisIds):base(appManager)
        {
            m_tofCalibration = tofCalibration;
			m_analysisIds = analysisIds;
		}

		/// <summary>
		/// The class will be re-created using this list of parameters
		/// </summary>
        public override object[] GetParameters()
        {
			// The calibration and the ids are returned in constructor order so the command can be
			// built again.
			return new object[]{m_tofCalibration,m_analysisIds};
		}

        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            // Only requires that some data file is open; the ids themselves are not checked here.
            if (!CmdSaveRecalibrationToAnalysis.IsCommandAllowed(m_AppManager, out message, out data))
            {
                throw new MSDAApplicationException(message);
            }

			MSDAApplicationException applicationException;
			QualUserMessage qualMessage;
			List<IUserMessage> listOfExceptions = new List<IUserMessage>();
			List<Analysis> analysisListToOperate = GetAnalysisListToOperate(m_analysisIds);
			foreach (Analysis analysis in analysisListToOperate)
			{
				// Each analysis is tried on its own, so one failure does not stop the others from
				// being recalibrated.
				try
				{
					((IUserCalibration)analysis.DataAccess).SaveUserCalibration(m_tofCalibration);
                    // The MF E creates result files (calibration parameters, compound tables, etc). For a source analysis these are not required and may cause issues below as
                    // they were created with different calibration parameters. So make sure the source analysis does not have any Qual or MF-E files.
                    QualCommandBase.DeleteMFEResultFile(analysis);
				}
				catch (Exception ex)
				{
					applicationException = ex as MSDAApplicationException;
					if (applicationException != null)
					{
						listOfExceptions.AddRange(applicationException.UserMessages);
					}
					else
					{
                        // Exceptions that carry no user message are wrapped with the analysis name
                        // and the stack trace so the error can be traced.
                        qualMessage = new QualUserMessage(QualMessage.SaveCalibrationOfAnalysis_0_FailedWith_1, analysis.AbbreviatedName, ex.Message);
                        qualMessage.SetDetails(ex.StackTrace);
                        listOfExceptions.Add(qualMessage);
					}
				}
			}

			// All failures are reported together after every analysis was tried.
			if (listOfExceptions.Count > 0)
			{
				throw new MSDAApplicationException(listOfExceptions.ToArray());
			}
		}

        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            if (appState.DataFilesTable.Count > 0)
            {
                data = null;
                reasonIfNotAllowed = null;
                return true;
            }
            data = null;
            reasonIfNotAllowed = new QualUserMessage(QualMessage.AnalysisNotOpened);
            return false;
        }
    }
}
