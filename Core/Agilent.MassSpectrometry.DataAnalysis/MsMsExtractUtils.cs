using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The MS/MS scans of precursors and their product ion spectra, for the compound finders.
    /// </summary>
    public static class MsMsExtractUtils
    {
        /// <summary>
        /// The data-dependent MS/MS scans of each precursor m/z between startRt and endRt (one
        /// array per precursor, in the order of the precursors; an empty array when none). The
        /// scan records are read once into records and kept there for later calls.
        /// </summary>
        public static IMsMsScanInfo[][] GetDdeMsMsScanInfoArrays(IDataAccess dataAccess, ref IBdaMsScanRecordCollection records,
            double startRt, double endRt, double[] precursorMz, ToleranceWindowMzPpm tolType, double tolPpm, double tolMz)
        {
            if (records == null)
            {
                records = dataAccess.GetDataDependentScanInfo();
            }
            return ScanInfoArrays(records, startRt, endRt, precursorMz, tolType, tolPpm, tolMz);
        }

        /// <summary>As GetDdeMsMsScanInfoArrays, over all the MS/MS scans of the file.</summary>
        public static IMsMsScanInfo[][] GetAllMsMsScanInfoArrays(IDataAccess dataAccess, ref IBdaMsScanRecordCollection records,
            double startRt, double endRt, double[] precursorMz, ToleranceWindowMzPpm tolType, double tolPpm, double tolMz)
        {
            if (records == null)
            {
                records = dataAccess.GetScanRecordsInfo(MSScanType.All);
            }
            return ScanInfoArrays(records, startRt, endRt, precursorMz, tolType, tolPpm, tolMz);
        }

        private static IMsMsScanInfo[][] ScanInfoArrays(IBdaMsScanRecordCollection records, double startRt, double endRt,
            double[] precursorMz, ToleranceWindowMzPpm tolType, double tolPpm, double tolMz)
        {
            IMsMsScanInfo[][] result = new IMsMsScanInfo[precursorMz.Length][];
            for (int i = 0; i < precursorMz.Length; i++)
            {
                double tol = tolType == ToleranceWindowMzPpm.MassWindowPpm ? precursorMz[i] * tolPpm * 1e-6 : tolMz;
                List<IMsMsScanInfo> scans = new List<IMsMsScanInfo>();
                if (records != null)
                {
                    foreach (IBdaMsScanRecInfo record in records)
                    {
                        if (record.MSLevel != MSLevel.MSMS || record.ScanTime < startRt || record.ScanTime > endRt)
                        {
                            continue;
                        }
                        if (Math.Abs(record.MzOfInterest - precursorMz[i]) <= tol)
                        {
                            scans.Add(new MsMsScanInfo((int)record.ScanId, record.CollisionEnergy, record.ScanTime));
                        }
                    }
                }
                result[i] = scans.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Reads the product ion spectra of each precursor: one averaged spectrum per collision
        /// energy (marked as filtered on collision energy), or one across all energies when averageCe.
        /// Each spectrum gets the precursor m/z and charge and the algorithm's (information only)
        /// history, and is added to spectra.
        /// </summary>
        public static void ExtractMsMsSpectra(bool averageCe, int[] precursorZ, double[] precursorMz, IMsMsScanInfo[][] scanInfoArrays,
            IDataAccess dataAccess, DesiredMSStorageType storageType, IAlgorithmInfo algorithmInfo, ref List<IMassSpectrum> spectra)
        {
            if (spectra == null)
            {
                spectra = new List<IMassSpectrum>();
            }
            for (int i = 0; i < scanInfoArrays.Length && i < precursorMz.Length; i++)
            {
                if (scanInfoArrays[i] == null || scanInfoArrays[i].Length == 0)
                {
                    continue;
                }
                // Scans grouped by collision energy, in the order the energies first occur.
                List<double> energies = new List<double>();
                Dictionary<double, List<int>> groups = new Dictionary<double, List<int>>();
                foreach (IMsMsScanInfo scan in scanInfoArrays[i])
                {
                    double key = averageCe ? 0.0 : scan.CollisionEnergy;
                    if (!groups.ContainsKey(key))
                    {
                        groups[key] = new List<int>();
                        energies.Add(key);
                    }
                    groups[key].Add(scan.ScanId);
                }
                foreach (double energy in energies)
                {
                    PSetExtractSpectrum request = new PSetExtractSpectrum();
                    request.SpectrumType = SpecType.MassSpectrum;
                    request.DesiredMSStorage = storageType;
                    request.AverageSpectrum = true;
                    foreach (int id in groups[energy])
                    {
                        request.ScanIds.Add(id);
                    }
                    foreach (ISpectrum read in dataAccess.ReadSpectrum(request, null))
                    {
                        IMassSpectrum spectrum = read as IMassSpectrum;
                        if (spectrum == null)
                        {
                            continue;
                        }
                        IMSDetails details = spectrum.Description.MSDetails;
                        if (details != null)
                        {
                            if (details.MZOfInterest.Count == 0)
                            {
                                details.MZOfInterest.Add(new MinMaxRange(precursorMz[i], precursorMz[i]));
                            }
                            if (precursorZ != null && i < precursorZ.Length && precursorZ[i] > 0)
                            {
                                details.ChargeState = precursorZ[i];
                            }
                            details.FilteredOnCollisionEnergy = !averageCe;
                        }
                        if (algorithmInfo != null)
                        {
                            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(spectrum, spectrum.Description, algorithmInfo);
                        }
                        spectra.Add(spectrum);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the peaks of each spectrum and keeps only the first (monoisotopic) peak of each
        /// isotope cluster.
        /// </summary>
        public static void DeisotopeSpectra(List<IMassSpectrum> spectra, IFindPeaks peakFinder, IFindPeaksParameters parameters)
        {
            if (spectra == null || peakFinder == null)
            {
                return;
            }
            foreach (IMassSpectrum spectrum in spectra)
            {
                IPeakList peaks = null;
                peakFinder.FindPeaks(spectrum, parameters, ref peaks);
                if (peaks == null)
                {
                    continue;
                }
                List<IPeak> sorted = new List<IPeak>(peaks);
                sorted.Sort(delegate(IPeak a, IPeak b) { return a.CenterX.CompareTo(b.CenterX); });
                HashSet<int> clusters = new HashSet<int>();
                foreach (IPeak peak in sorted)
                {
                    IMsPeak msPeak = peak as IMsPeak;
                    if (msPeak != null && msPeak.IsotopeCluster > 0 && !clusters.Add(msPeak.IsotopeCluster))
                    {
                        peaks.Remove(peak);
                    }
                }
                spectrum.PeakList = peaks;
            }
        }

        /// <summary>
        /// Gives each product ion spectrum the charge of the MS peak its precursor is (the peak
        /// of the compound's peak list nearest the precursor m/z, within 0.02 m/z).
        /// </summary>
        public static void AssignIonSpeciesToProductIonSpectra(List<IMassSpectrum> spectra, IMsPeakList msPeakList)
        {
            if (spectra == null || msPeakList == null)
            {
                return;
            }
            foreach (IMassSpectrum spectrum in spectra)
            {
                IMSDetails details = spectrum.Description.MSDetails;
                if (details == null || details.MZOfInterest.Count == 0)
                {
                    continue;
                }
                double precursor = details.MZOfInterest[0].Center;
                IMsPeak nearest = null;
                foreach (IPeak peak in msPeakList)
                {
                    IMsPeak msPeak = peak as IMsPeak;
                    if (msPeak != null && Math.Abs(msPeak.CenterX - precursor) <= 0.02
                        && (nearest == null || Math.Abs(msPeak.CenterX - precursor) < Math.Abs(nearest.CenterX - precursor)))
                    {
                        nearest = msPeak;
                    }
                }
                if (nearest != null && nearest.ChargeState > 0)
                {
                    details.ChargeState = nearest.ChargeState;
                }
            }
        }
    }
}
