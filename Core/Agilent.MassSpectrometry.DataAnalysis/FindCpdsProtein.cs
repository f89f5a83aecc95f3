using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How the compounds of a deconvoluted spectrum are chosen.</summary>
    public enum ManualCpdCreationType
    {
        /// <summary>Every peak of the deconvoluted spectrum is a compound.</summary>
        None = 0,

        /// <summary>One compound per mass range: the highest point of the deconvoluted spectrum in it.</summary>
        ManualCpdbyMass = 1,

        /// <summary>One compound per peak of the deconvoluted spectrum inside the mass ranges.</summary>
        ManualCpdByPeak = 2,
    }

    /// <summary>What FindCpdsProtein finds compounds in, and how.</summary>
    public class FindCpdsProteinParameters : IFindCompoundsParameters
    {
        public int FirstCompoundNumber { get; set; }

        public int FirstGroupNumber { get; set; }

        public string AnalysisFileName { get; set; }

        public IDataAccess DataAccess { get; set; }

        /// <summary>The deconvolution settings the spectrum was deconvoluted with.</summary>
        public PSetDeconvolution DeconvolutionParameters { get; set; }

        /// <summary>The deconvoluted (neutral mass) spectrum.</summary>
        public IMassSpectrum DeconvolutedSpectrum { get; set; }

        /// <summary>The m/z spectrum it was deconvoluted from.</summary>
        public IMassSpectrum RawSpectrum { get; set; }

        /// <summary>Filled, when not null, with each compound's mass and height.</summary>
        public List<ProteinCpdInfo> PeakModelingIonSetInfo { get; set; }

        /// <summary>Peak finding of the deconvoluted spectrum when it has no peaks.</summary>
        public FindPeaksMSParameters MSPeakFinderParameters { get; set; }

        public IFindPeaks IntegratorAlgorithm { get; set; }

        public IFindPeaksParameters IntegratorParameters { get; set; }

        /// <summary>The mass ranges of manual compounds (see <see cref="ManualAddOption"/>).</summary>
        public RangeCollection ManualCpdMassRanges { get; set; }

        public ManualCpdCreationType ManualAddOption { get; set; }
    }

    /// <summary>
    /// The compounds of a deconvoluted spectrum (find compounds by deconvolution, and manual
    /// compounds picked on a deconvoluted spectrum): each is a neutral mass with its height, at
    /// the retention time the m/z spectrum was taken over; its data objects are copies of the m/z
    /// spectrum and of the deconvoluted spectrum.
    /// </summary>
    public class FindCpdsProtein : IFindCompounds
    {
        public ICreateFXDataList FXDataCoreListCreator { get; set; }

        public IFindCpdResults FindCompounds(IFindCompoundsParameters parameters)
        {
            FindCpdsProteinParameters p = parameters as FindCpdsProteinParameters;
            if (p == null)
            {
                throw new ArgumentException("FindCpdsProtein needs FindCpdsProteinParameters.", "parameters");
            }
            FindCpdResults results = new FindCpdResults();
            results.CpdResultList = new CoreList<ICpdResult>();
            results.MaxUsedGroupNumber = p.FirstGroupNumber;
            IMassSpectrum deconvoluted = p.DeconvolutedSpectrum;
            if (deconvoluted == null)
            {
                return results;
            }

            List<Candidate> candidates = Candidates(p);
            double start, end;
            TimeRange(p, out start, out end);
            int number = p.FirstCompoundNumber;
            foreach (Candidate candidate in candidates)
            {
                Compound compound = new Compound();
                compound.CompoundNumber = number++;
                compound.Mass = candidate.Mass;
                compound.Height = candidate.Height;
                compound.Abundance = candidate.Height;
                compound.Volume = candidate.Height;
                compound.StartTime = start;
                compound.EndTime = end;
                compound.RetentionTime = (start + end) / 2.0;
                compound.CpdMiningAlgorithm = p.ManualAddOption == ManualCpdCreationType.None
                    ? CpdMiningAlgorithm.SpectralDeconvolution
                    : CpdMiningAlgorithm.Manual;
                compound.AlgorithmName = p.ManualAddOption == ManualCpdCreationType.None ? "Protein Deconvolution" : "Manual";
                compound.DataFileName = p.AnalysisFileName ?? string.Empty;
                compound.SetCpdDetails(typeof(FindCpdsProtein), new ProteinCpdDetails(candidate.Mass, start, end));

                ICoreList<IFXData> data = FXDataCoreListCreator != null ? FXDataCoreListCreator.CreateFXCoreList() : new CoreList<IFXData>();
                if (p.RawSpectrum != null)
                {
                    data.Add(((IFXData)p.RawSpectrum).Clone());
                }
                data.Add(((IFXData)deconvoluted).Clone());
                results.CpdResultList.Add(new CpdResult(compound, data, null, candidate.PeakId));

                if (p.PeakModelingIonSetInfo != null)
                {
                    ProteinCpdInfo info = new ProteinCpdInfo();
                    info.targetMass = candidate.Mass;
                    info.Height = candidate.Height;
                    info.ionSetList = new List<IonSet>();
                    p.PeakModelingIonSetInfo.Add(info);
                }
            }
            return results;
        }

        /// <summary>
        /// The data objects of a compound found here: the spectra it was found in are kept with
        /// it, so nothing is extracted again.
        /// </summary>
        public List<IFXData> GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type,
            IDataAccess dataAccess, IParameterSet resultOptions)
        {
            return new List<IFXData>();
        }

        private struct Candidate
        {
            public double Mass;
            public double Height;
            public int PeakId;
        }

        private static List<Candidate> Candidates(FindCpdsProteinParameters p)
        {
            List<Candidate> candidates = new List<Candidate>();
            IMassSpectrum spectrum = p.DeconvolutedSpectrum;
            IFXData data = (IFXData)spectrum;
            if (p.ManualAddOption == ManualCpdCreationType.ManualCpdbyMass)
            {
                IFXStore store = data.XYStore;
                if (p.ManualCpdMassRanges == null || store == null)
                {
                    return candidates;
                }
                for (int r = 0; r < p.ManualCpdMassRanges.Count; r++)
                {
                    IRange range = p.ManualCpdMassRanges[r];
                    int best = -1;
                    for (int i = 0; i < store.Count; i++)
                    {
                        double x = store.GetX(i);
                        if (x >= range.Start && x <= range.End && (best < 0 || store.GetY(i) > store.GetY(best)))
                        {
                            best = i;
                        }
                    }
                    if (best >= 0)
                    {
                        candidates.Add(new Candidate { Mass = store.GetX(best), Height = store.GetY(best), PeakId = 0 });
                    }
                }
                return candidates;
            }

            IPeakList peaks = data.PeakList;
            if ((peaks == null || peaks.Count == 0) && p.MSPeakFinderParameters != null)
            {
                IPeakList found = null;
                new FindPeaksMS().FindPeaks(data, p.MSPeakFinderParameters, ref found);
                peaks = found;
            }
            if (peaks == null)
            {
                return candidates;
            }
            for (int i = 0; i < peaks.Count; i++)
            {
                IPeak peak = peaks[i];
                if (peak == null)
                {
                    continue;
                }
                if (p.ManualAddOption == ManualCpdCreationType.ManualCpdByPeak && !InRanges(p.ManualCpdMassRanges, peak.CenterX))
                {
                    continue;
                }
                candidates.Add(new Candidate { Mass = peak.CenterX, Height = peak.Height, PeakId = peak.ID });
            }
            return candidates;
        }

        private static bool InRanges(RangeCollection ranges, double x)
        {
            if (ranges == null)
            {
                return false;
            }
            for (int i = 0; i < ranges.Count; i++)
            {
                if (x >= ranges[i].Start && x <= ranges[i].End)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The acquisition time the m/z spectrum (else the deconvoluted one) was taken over.</summary>
        private static void TimeRange(FindCpdsProteinParameters p, out double start, out double end)
        {
            start = end = 0.0;
            RangeCollection ranges = null;
            if (p.RawSpectrum != null && p.RawSpectrum.Description != null)
            {
                ranges = p.RawSpectrum.Description.AcqTimeRanges;
            }
            if ((ranges == null || ranges.Count == 0) && p.DeconvolutedSpectrum.Description != null)
            {
                ranges = p.DeconvolutedSpectrum.Description.AcqTimeRanges;
            }
            if (ranges == null || ranges.Count == 0)
            {
                return;
            }
            start = double.MaxValue;
            end = double.MinValue;
            for (int i = 0; i < ranges.Count; i++)
            {
                start = Math.Min(start, Math.Min(ranges[i].Start, ranges[i].End));
                end = Math.Max(end, Math.Max(ranges[i].Start, ranges[i].End));
            }
        }

        /// <summary>The details of a compound found in a deconvoluted spectrum.</summary>
        [Serializable]
        private sealed class ProteinCpdDetails : ICpdDetails
        {
            public ProteinCpdDetails(double mass, double startTime, double endTime)
            {
                Mass = mass;
                StartTime = startTime;
                EndTime = endTime;
            }

            public double Mass { get; private set; }

            public double StartTime { get; private set; }

            public double EndTime { get; private set; }

            public Type AlgorithmType
            {
                get { return typeof(FindCpdsProtein); }
            }
        }
    }
}
