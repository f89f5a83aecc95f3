/*
 * Turns the scan details of data already extracted into filters on the next extraction request:
 * chromatograms yield spectrum requests, and spectra yield chromatogram requests. Both directions
 * collect the IMSDetails of their MS sources into a list and pass it to the nested Filters class.
 * Filters keeps a value only where every detail agrees and leaves it open otherwise. The spectrum
 * path copies those values onto a new PSetExtractSpectrum, and the chromatogram paths apply them
 * through ApplySpectrumFilters to a new or cloned PSetExtractChrom. Sources without MS details add
 * no filters, so the request keeps its open values.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Builds extraction requests that carry the filters of data already extracted: the spectra
    /// of a chromatogram are read with the chromatogram's scan filters, and the chromatograms of a
    /// spectrum with the spectrum's.
    /// </summary>
    public interface IFilterPropagator
    {
        /// <summary>A request for the spectra of the chromatogram's scans.</summary>
        IPSetExtractSpectrum CreateSpectrumRequest(DesiredMSStorageType storage, IChromatogram chromatogram);

        /// <summary>A request for the spectra of the chromatograms' scans over the time ranges.</summary>
        IPSetExtractSpectrum CreateSpectrumRequest(DesiredMSStorageType storage, IChromatogram[] chromatograms, RangeCollection timeRanges);

        /// <summary>A copy of the request with the scan filters the spectra share.</summary>
        IPSetExtractChrom CreateChromatogramRequest(IPSetExtractChrom request, ISpectrum[] spectra);

        /// <summary>A request for a chromatogram of the type over the mass ranges, with the scan
        /// filters the spectra share.</summary>
        IPSetExtractChrom CreateChromatogramRequest(ChromType chromatogramType, RangeCollection massRanges, ISpectrum[] spectra);

        /// <summary>A request for the wavelength chromatogram of the (UV) spectra's device at the
        /// signal wavelength.</summary>
        IPSetExtractChrom CreateChromatogramRequest(IRange signalWavelength, ISpectrum[] spectra);
    }

    /// <summary>
    /// Propagates scan filters (MS level, scan type, polarity, ionization, fragmentor voltage,
    /// collision energy, precursor m/z) between chromatograms, spectra and extraction requests.
    /// A filter is carried over only when every source has the same value.
    /// </summary>
    public class FilterPropagator : IFilterPropagator
    {
        public IPSetExtractSpectrum CreateSpectrumRequest(DesiredMSStorageType storage, IChromatogram chromatogram)
        {
            // Wraps the single chromatogram in an array and passes no time ranges, so the request
            // spans all scans. A null chromatogram is skipped by the array overload and yields an
            // open mass-spectrum request.
            return CreateSpectrumRequest(storage, new IChromatogram[] { chromatogram }, null);
        }

        /// <summary>The device-layer request for the spectra under a device-layer chromatogram: its polarity and scan type.</summary>
        public IBDASpecFilter CreateSpectrumRequest(DesiredMSStorageType storage, IBDAChromData chromatogram)
        {
            // Only polarity and scan type are carried over; with a null chromatogram the filter
            // holds just the storage type.
            BDASpecFilter filter = new BDASpecFilter();
            filter.DesiredMSStorageType = storage;
            if (chromatogram != null)
            {
                filter.IonPolarityFilter = chromatogram.IonPolarity;
                filter.MSScanTypeFilter = chromatogram.MSScanType;
            }
            return filter;
        }

        public IPSetExtractSpectrum CreateSpectrumRequest(DesiredMSStorageType storage, IChromatogram[] chromatograms, RangeCollection timeRanges)
        {
            IPSetExtractSpectrum request = new PSetExtractSpectrum();
            request.DesiredMSStorage = storage;
            // A new collection is built from the time ranges; null leaves ScanRange at its
            // default.
            if (timeRanges != null)
            {
                request.ScanRange = new RangeCollection(timeRanges);
            }
            List<IMSDetails> details = new List<IMSDetails>();
            bool uv = false;
            // The array itself must not be null, but null entries are skipped. MS chromatograms
            // with details feed the filters, and any other chromatogram is only checked for being
            // UV.
            foreach (IChromatogram chromatogram in chromatograms)
            {
                if (chromatogram == null)
                {
                    continue;
                }
                IMSChromatogram msChromatogram = chromatogram as IMSChromatogram;
                if (msChromatogram != null && msChromatogram.Description.MSDetails != null)
                {
                    details.Add(msChromatogram.Description.MSDetails);
                }
                else if (chromatogram.Description != null && chromatogram.Description.IsUVChromatogram())
                {
                    uv = true;
                }
            }
            // UV spectra are requested only when some chromatogram is UV and none gives MS
            // details. For example, one UV and one MS chromatogram yield a mass-spectrum request
            // filtered by the MS one.
            request.SpectrumType = uv && details.Count == 0 ? SpecType.UV : SpecType.MassSpectrum;
            // Level, scan type, polarity and ionization are always set, and are open where the
            // details differ. The three ranges are set only when Filters found a shared value,
            // otherwise the request's defaults stay.
            if (details.Count > 0)
            {
                Filters filters = new Filters(details);
                request.MSLevelFilter = filters.MSLevel;
                request.MSScanTypeFilter = filters.ScanType;
                request.IonPolarityFilter = filters.Polarity;
                request.IonizationMode = filters.Ionization;
                if (filters.FragmentorVoltage != null)
                {
                    request.FragmentorVoltage = filters.FragmentorVoltage;
                }
                if (filters.CollisionEnergy != null)
                {
                    request.CollisionEnergy = filters.CollisionEnergy;
                }
                if (filters.MzOfInterest != null)
                {
                    request.MzOfInterestFilter = filters.MzOfInterest;
                }
            }
            return request;
        }

        public IPSetExtractChrom CreateChromatogramRequest(IPSetExtractChrom request, ISpectrum[] spectra)
        {
            // The filters go onto a clone, so the caller's request stays unchanged; the request
            // must not be null.
            IPSetExtractChrom copy = request.Clone();
            ApplySpectrumFilters(copy, spectra);
            return copy;
        }

        public IPSetExtractChrom CreateChromatogramRequest(ChromType chromatogramType, RangeCollection massRanges, ISpectrum[] spectra)
        {
            IPSetExtractChrom request = new PSetExtractChrom();
            request.ChromatogramType = chromatogramType;
            // Null mass ranges leave IncludeMassRanges at its default.
            if (massRanges != null)
            {
                request.IncludeMassRanges = new RangeCollection(massRanges);
            }
            ApplySpectrumFilters(request, spectra);
            return request;
        }

        public IPSetExtractChrom CreateChromatogramRequest(IRange signalWavelength, ISpectrum[] spectra)
        {
            PSetExtractChrom request = new PSetExtractChrom();
            request.ChromatogramType = ChromType.Wavelength;
            // The wavelength range is cloned so the request does not share the caller's range
            // object.
            request.SignalWavelength = signalWavelength == null ? null : signalWavelength.Clone();
            // Device name and number come from the first spectrum's data source alone, and only
            // when it is an acquisition source. Otherwise the request names no device.
            IAcqDataSource source = spectra != null && spectra.Length > 0 && spectra[0] != null && spectra[0].Description != null
                ? spectra[0].Description.DataSource as IAcqDataSource : null;
            if (source != null)
            {
                request.DeviceName = source.DeviceName;
                request.OrdinalNumber = source.DeviceNumber;
            }
            // Spectra without MS details leave the request exactly as built above.
            ApplySpectrumFilters(request, spectra);
            return request;
        }

        /// <summary>Sets the spectrum type the request extracts.</summary>
        public static void ChangeSpecTypeOfSpectrumRequest(IPSetExtractSpectrum request, SpecType spectrumType)
        {
            request.SpectrumType = spectrumType;
        }

        /// <summary>Sets the scan type a chromatogram request takes, with the MS level it implies
        /// (product ion, neutral loss/gain and MRM scans are MS/MS).</summary>
        public static void SetupExtractChromForMSScanType(IPSetExtractChrom request, MSScanType scanType)
        {
            request.MSScanTypeFilter = scanType;
            // Product ion, neutral loss, neutral gain and MRM imply MS/MS, and full scan and SIM
            // imply MS. Any other scan type leaves the level open.
            switch (scanType)
            {
                case MSScanType.ProductIon:
                case MSScanType.NeutralLoss:
                case MSScanType.NeutralGain:
                case MSScanType.MultipleReaction:
                    request.MSLevelFilter = MSLevel.MSMS;
                    break;
                case MSScanType.Scan:
                case MSScanType.SIM:
                    request.MSLevelFilter = MSLevel.MS;
                    break;
                default:
                    request.MSLevelFilter = MSLevel.All;
                    break;
            }
        }

        private static void ApplySpectrumFilters(IPSetExtractChrom request, ISpectrum[] spectra)
        {
            List<IMSDetails> details = new List<IMSDetails>();
            // Only mass spectra with MS details count. A null array, null entries and other
            // spectra are passed over.
            if (spectra != null)
            {
                foreach (ISpectrum spectrum in spectra)
                {
                    IMassSpectrum massSpectrum = spectrum as IMassSpectrum;
                    if (massSpectrum != null && massSpectrum.Description.MSDetails != null)
                    {
                        details.Add(massSpectrum.Description.MSDetails);
                    }
                }
            }
            // With nothing to compare, the request keeps all its filters. This return also matters
            // because Filters reads the first detail and needs at least one.
            if (details.Count == 0)
            {
                return;
            }
            Filters filters = new Filters(details);
            // Unlike the ranges below, these four are always overwritten. So a cloned request
            // whose spectra differ has that value opened up; for example, MS and MS/MS spectra set
            // MSLevel to All.
            request.MSLevelFilter = filters.MSLevel;
            request.MSScanTypeFilter = filters.ScanType;
            request.IonPolarityFilter = filters.Polarity;
            request.IonizationMode = filters.Ionization;
            if (filters.FragmentorVoltage != null)
            {
                request.FragmentorVoltage = filters.FragmentorVoltage;
            }
            if (filters.CollisionEnergy != null)
            {
                request.CollisionEnergy = filters.CollisionEnergy;
            }
            if (filters.MzOfInterest != null)
            {
                request.MzOfInterestFilter = filters.MzOfInterest;
            }
        }

        /// <summary>The filters a set of scans share (each left open where they differ).</summary>
        private class Filters
        {
            /// <summary>
            /// These open values remain wherever the details disagree.
            /// </summary>
            internal MSLevel MSLevel = MSLevel.All;
            internal MSScanType ScanType = MSScanType.All;
            internal IonPolarity Polarity = IonPolarity.Mixed;
            internal IonizationMode Ionization = IonizationMode.Unspecified;
            internal IRange FragmentorVoltage;
            internal IRange CollisionEnergy;
            internal RangeCollection MzOfInterest;

            internal Filters(List<IMSDetails> details)
            {
                // Each flag checks all details against the first one. The stage check compares
                // only whether a scan is MS/MS, so stages 2 and 3 agree while stages 1 and 2 do
                // not.
                IMSDetails first = details[0];
                bool sameStage = details.TrueForAll(d => (d.MSStage > 1) == (first.MSStage > 1));
                bool sameScanType = details.TrueForAll(d => d.MSScanType == first.MSScanType);
                bool samePolarity = details.TrueForAll(d => d.IonPolarity == first.IonPolarity);
                bool sameIonization = details.TrueForAll(d => d.IonizationMode == first.IonizationMode);
                bool sameFragmentor = details.TrueForAll(d => d.FragmentorVoltage == first.FragmentorVoltage);
                bool sameEnergy = details.TrueForAll(d => d.CollisionEnergy == first.CollisionEnergy);
                if (sameStage)
                {
                    MSLevel = first.MSStage > 1 ? MSLevel.MSMS : MSLevel.MS;
                }
                if (sameScanType)
                {
                    ScanType = first.MSScanType;
                }
                if (samePolarity)
                {
                    Polarity = first.IonPolarity;
                }
                if (sameIonization)
                {
                    Ionization = first.IonizationMode;
                }
                // A shared fragmentor voltage becomes a one-point range such as [135, 135]; a zero
                // or negative shared value sets no filter.
                if (sameFragmentor && first.FragmentorVoltage > 0)
                {
                    FragmentorVoltage = new MinMaxRange(first.FragmentorVoltage, first.FragmentorVoltage);
                }
                // Collision energy and precursors apply only when every scan is MS/MS.
                if (sameStage && first.MSStage > 1)
                {
                    // Energy is kept when it is shared and positive and, going by the first
                    // detail's flag, not dynamic.
                    if (sameEnergy && first.CollisionEnergy > 0 && !first.CollisionEnergyIsDynamic)
                    {
                        CollisionEnergy = new MinMaxRange(first.CollisionEnergy, first.CollisionEnergy);
                    }
                    // Precursor ranges of all scans are merged, dropping any with the same Start
                    // and End as one already kept. For example, [100,101] from one scan plus
                    // [100,101] and [200,201] from another leave two ranges, in first-seen order.
                    RangeCollection precursors = new RangeCollection();
                    foreach (IMSDetails d in details)
                    {
                        if (d.MZOfInterest != null)
                        {
                            foreach (IRange range in d.MZOfInterest)
                            {
                                bool known = false;
                                foreach (IRange kept in precursors)
                                {
                                    known |= kept.Start == range.Start && kept.End == range.End;
                                }
                                if (!known)
                                {
                                    precursors.Add(range.Clone() as IRange);
                                }
                            }
                        }
                    }
                    // An empty merge leaves MzOfInterest null, so no precursor filter is set.
                    if (precursors.Count > 0)
                    {
                        MzOfInterest = precursors;
                    }
                }
            }
        }
    }
}
