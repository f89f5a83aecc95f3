using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A data file that keeps a mass recalibration of its own (applied whenever it is read).</summary>
    public interface IUserCalibration
    {
        /// <summary>Recalibrates all the file's scans of the calibration's polarity.</summary>
        void SaveUserCalibration(IPSetTofCalibration calibration);

        /// <summary>Recalibrates the scans the spectra were made of (their acquisition time ranges and polarity).</summary>
        void SaveUserCalibration(ISpectrum[] spectra, IPSetTofCalibration calibration);

        /// <summary>Removes the file's recalibrations: the acquisition's calibration applies again.</summary>
        void ClearUserCalibration();

        bool IsUserCalibrationPresent();
    }

    /// <summary>
    /// Recalibration saved into the data folder (the device layer applies it when reading, so
    /// chromatograms and spectra read afterwards have the new masses; TOF spectra carry the
    /// calibration that made them).
    /// </summary>
    public partial class DataAccess : IUserCalibration
    {
        private static UserCalibration ToDevice(IPSetTofCalibration calibration, double from, double to)
        {
            PSetTofCalibration tof = calibration as PSetTofCalibration;
            PSetTraditionalTofCalStep step = tof == null ? null : tof.GetParameter("0") as PSetTraditionalTofCalStep;
            if (step == null)
            {
                throw new ArgumentException("A traditional TOF calibration is needed.");
            }
            UserCalibration device = new UserCalibration();
            device.A = step.GetCoefficient(0);
            device.T0 = step.GetCoefficient(1);
            device.Polarity = calibration.IonPolarity;
            device.From = from;
            device.To = to;
            return device;
        }

        private void SaveAndReopen(List<UserCalibration> calibrations)
        {
            string path = Bda.Folder.Path;
            DataFolder.WriteUserCalibrations(path, calibrations);
            OpenDataFile(m_fileName);
        }

        public void SaveUserCalibration(IPSetTofCalibration calibration)
        {
            if (calibration == null)
            {
                throw new ArgumentNullException("calibration");
            }
            List<UserCalibration> kept = new List<UserCalibration>();
            foreach (UserCalibration existing in Bda.Folder.UserCalibrations)
            {
                // Calibrations of the other polarity stay.
                if (existing.Polarity != calibration.IonPolarity && existing.Polarity != IonPolarity.Mixed)
                {
                    kept.Add(existing);
                }
            }
            kept.Insert(0, ToDevice(calibration, double.NaN, double.NaN));
            SaveAndReopen(kept);
        }

        public void SaveUserCalibration(ISpectrum[] spectra, IPSetTofCalibration calibration)
        {
            if (calibration == null || spectra == null)
            {
                throw new ArgumentNullException(calibration == null ? "calibration" : "spectra");
            }
            List<UserCalibration> calibrations = new List<UserCalibration>();
            foreach (ISpectrum spectrum in spectra)
            {
                double delay = spectrum.DelayTime;
                foreach (IRange range in spectrum.Description.AcqTimeRanges)
                {
                    // The spectrum's times are acquisition times minus the device delay.
                    UserCalibration device = ToDevice(calibration, range.Min + delay, range.Max + delay);
                    IMassSpectrum ms = spectrum as IMassSpectrum;
                    if (ms != null)
                    {
                        device.Polarity = ms.Description.MSDetails.IonPolarity;
                    }
                    calibrations.Add(device);
                }
            }
            // Earlier recalibrations apply where the new ones do not.
            calibrations.AddRange(Bda.Folder.UserCalibrations);
            SaveAndReopen(calibrations);
        }

        public void ClearUserCalibration()
        {
            SaveAndReopen(new List<UserCalibration>());
        }

        public bool IsUserCalibrationPresent()
        {
            return Bda.Folder.UserCalibrations.Count > 0;
        }

        /// <summary>The TOF calibration the scans of a polarity at a time were read with.</summary>
        private PSetTofCalibration CalibrationAt(IonPolarity polarity, double acquisitionTime)
        {
            PSetTofCalibration calibration = new PSetTofCalibration();
            if (m_bda != null)
            {
                foreach (UserCalibration user in m_bda.Folder.UserCalibrations)
                {
                    bool polarityFits = user.Polarity == IonPolarity.Mixed || user.Polarity == polarity;
                    bool timeFits = double.IsNaN(user.From) || double.IsNaN(user.To)
                        || (acquisitionTime >= user.From - 1e-9 && acquisitionTime <= user.To + 1e-9);
                    if (polarityFits && timeFits)
                    {
                        calibration = new PSetTofCalibration(user.A, user.T0);
                        break;
                    }
                }
            }
            calibration.IonPolarity = polarity;
            return calibration;
        }
    }
}
