using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Text;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Recalibrates a Tof Spectrum
	/// </summary>
	[CommandClass("CmdSaveRecalibrationToSpectra")]
    public class CmdSaveRecalibrationToSpectra : QualCommandBase
    {
		private IPSetTofCalibration m_tofCalibration;
        
        /// <summary>
        /// Constructor to perform recalibration of a spectrum
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="tofCalibration"></param>
        public CmdSaveRecalibrationToSpectra(AppManager appManager,IPSetTofCalibration tofCalibration)
            : base(appManager)
        {
            m_tofCalibration = tofCalibration;
		}

		/// <summary>
		/// The class will be re-created using the parameters returned in this method
		/// </summary>
        public override object[] GetParameters()
        {
			return new object[]{m_tofCalibration};
		}

		/// <summary>
		/// Handle the recalibration of a spectrum
		/// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage message;
            object data;
            if (!CmdSaveRecalibrationToSpectra.IsCommandAllowed(m_AppManager, out message, out data))
            {
                throw new MSDAApplicationException(message);
            }

            // The selected spectra come from the recalibration command's check, as its data
            // result.
            DataItem [] selectedSpectrumItems = (DataItem [])data;
			if (selectedSpectrumItems == null)
			{
                System.Diagnostics.Trace.WriteLineIf(Ts.TraceError, "selectedNodes null");
				return;
			}

			StringBuilder badSpectrumNames = new StringBuilder();
			// Walks the array from its lower bound to its upper bound, so arrays that do not start
			// at zero also work.
			for (int i = selectedSpectrumItems.GetLowerBound(0); i <= selectedSpectrumItems.GetUpperBound(0); i++)
			{
				DataItem spectrumNode = selectedSpectrumItems[i];
				// If we don't have a spectrum who cares (this should never happen)

				ITofSpectrum tofSpectrum = spectrumNode.InnerDataObject as ITofSpectrum;
				// Spectra that are not TOF, or whose ion polarity differs from the calibration's,
				// are skipped and listed by name instead of stopping the run.
				if (tofSpectrum == null)
				{
					badSpectrumNames.AppendLine(spectrumNode.Description);
					continue;
				}
				else if (tofSpectrum.Description.MSDetails.IonPolarity != m_tofCalibration.IonPolarity)
				{
					badSpectrumNames.AppendLine(spectrumNode.Description);
					continue;
				}

                Analysis analysis = GetAnalysis(spectrumNode.DataSourceID);
                ((IUserCalibration)analysis.DataAccess).SaveUserCalibration(new ISpectrum[] { tofSpectrum }, m_tofCalibration);
                // The MF E creates result files (calibration parameters, compound tables, etc). For a source analysis these are not required and may cause issues below as
                // they were created with different calibration parameters. So make sure the source analysis does not have any Qual or MF-E files.
                QualCommandBase.DeleteMFEResultFile(analysis);
            }

			string errors = badSpectrumNames.ToString();
			// Spectra that were accepted stay recalibrated even when this exception reports the
			// skipped ones.
			if (errors.Length > 0)
			{
                QualUserMessage messageDetails = new QualUserMessage(QualMessage.OneOrMoreSpectraWereNotRecalibrated);
                messageDetails.SetDetails(errors);
                throw new MSDAApplicationException(messageDetails);
			}
		}

        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            return CmdApplyRecalibration.IsCommandAllowed(appState, out reasonIfNotAllowed, out data);
        }
    }
}
