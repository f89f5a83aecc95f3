using System;
using System.Collections.Generic;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The evidence of a molecular feature: the ions (m/z, height, species) it was built from.</summary>
    public interface IMfeEvidenceResults : IResult
    {
        ICoreList<IMsPeakInfo> PeakInfo { get; }

        new IMfeEvidenceResults Clone();
    }

    /// <summary>The ions a molecular feature was built from.</summary>
    [Serializable]
    public class MfeEvidenceResults : IMfeEvidenceResults
    {
        private readonly CoreList<IMsPeakInfo> m_peakInfo = new CoreList<IMsPeakInfo>();

        public ICoreList<IMsPeakInfo> PeakInfo
        {
            get { return m_peakInfo; }
        }

        public IMfeEvidenceResults Clone()
        {
            MfeEvidenceResults copy = new MfeEvidenceResults();
            foreach (IMsPeakInfo info in m_peakInfo)
            {
                MsPeakInfo peak = new MsPeakInfo();
                peak.Mz = info.Mz;
                peak.Abundance = info.Abundance;
                peak.IonSpecies = info.IonSpecies;
                copy.m_peakInfo.Add(peak);
            }
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
        }

        bool IResult.ContainIDResult()
        {
            return false;
        }
    }

    /// <summary>The parameters of the molecular feature extractor.</summary>
    public class FindCpdsMassHunterParameters : IFindCompoundsParameters
    {
        public int FirstCompoundNumber { get; set; }

        public int FirstGroupNumber { get; set; }

        public string AnalysisFileName { get; set; }

        public IDataAccess DataAccess { get; set; }

        /// <summary>The extraction settings (time and m/z ranges, peak height, charge states, what to extract).</summary>
        public IPSetMassHunterProcessing ProcessingParameters { get; set; }

        /// <summary>The time ranges to look in (none used: the whole run).</summary>
        public IPSetRangeCollection TimeRangeFilters { get; set; }
    }

    /// <summary>
    /// The molecular feature extractor (a plain stand-in for the instrument software's engine):
    /// the MS scans' peaks are joined into ion traces, and traces whose apexes coincide and whose
    /// m/z are spaced by 1.00335/z form a feature, a compound of neutral mass (lowest m/z - H)*z
    /// (positive ions; + H for negative), at the apex of its largest ion, volume the sum of the
    /// ions' areas. No peak shape modelling, adduct grouping or deconvolution of overlapping
    /// features; results are not written to the data file.
    /// </summary>
    public class FindCpdsMassHunter : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>m/z tolerance of the ions of a trace and of a cluster (ppm).</summary>
        private const double c_Ppm = 20.0;

        private const double c_Proton = 1.00727646688;

        private CancelIndicator m_cancelIndicator = new CancelIndicator();

        public ICreateFXDataList FXDataCoreListCreator { get; set; }

        public CancelIndicator CancelIndicator
        {
            get { return m_cancelIndicator; }
            set { m_cancelIndicator = value ?? new CancelIndicator(); }
        }

        public event ProgressEventHandler ProgressEvent;

        /// <summary>True for a data file with MS scans.</summary>
        public static bool IsAlgorithmApplicableForData(IDataAccess dataAccess)
        {
            return dataAccess != null && dataAccess.FileInformation.IsMSDataPresent();
        }

        /// <summary>True when the data folder can take result files (it exists and is not read-only).</summary>
        public static bool CanWriteResults(IDataAccess dataAccess)
        {
            if (dataAccess == null || string.IsNullOrEmpty(dataAccess.DataFileName) || !Directory.Exists(dataAccess.DataFileName))
            {
                return false;
            }
            return (new DirectoryInfo(dataAccess.DataFileName).Attributes & FileAttributes.ReadOnly) == 0;
        }

        /// <summary>The folder of a data file's feature results: Results/MFE&lt;suffix&gt; in it.</summary>
        public static string GetPersistenceFilePath(string analysisPath, string suffix)
        {
            return Path.Combine(Path.Combine(analysisPath ?? string.Empty, "Results"), "MFE" + (suffix ?? string.Empty));
        }

        /// <summary>The extracted ion chromatogram of a compound's base peak.</summary>
        public static IChromatogram ExtractEicWithCpdDetails(IPSetMassHunterProcessing pset, ICompound compound, IDataAccess dataAccess)
        {
            if (!((IResultAttributes)compound).HasValue(ResultAttribute.BasePeakMz))
            {
                return null;
            }
            IonFeature feature = new IonFeature();
            IonTrace ion = new IonTrace();
            ion.Mz = compound.BasePeakMz;
            feature.Ions.Add(ion);
            return IonTraceFeatureFinder.Chromatogram(dataAccess, feature, compound.IonPolarity, c_Ppm);
        }

        /// <summary>The MS spectrum averaged over a compound's start to end time.</summary>
        public static ISpectrum ExtractRawSpectrum(ICompound compound, IDataAccess dataAccess)
        {
            PSetExtractSpectrum request = new PSetExtractSpectrum();
            request.MSLevelFilter = MSLevel.MS;
            request.IonPolarityFilter = compound.IonPolarity;
            request.ScanRange.Add(new MinMaxRange(compound.StartTime, compound.EndTime));
            ISpectrum[] spectra = dataAccess.ReadSpectrum(request, null);
            return spectra != null && spectra.Length > 0 ? spectra[0] : null;
        }

        /// <summary>The MS/MS scans of a compound's (M+zH) or (M-zH) precursor (within 0.5 m/z) averaged
        /// over its start to end time, as accurate-mass feature data (mxt).</summary>
        public static ISpectrum ExtractMsMsSpectrum(ICompound compound, IDataAccess dataAccess)
        {
            int z = compound.MinZ > 1 ? compound.MinZ : 1;
            double precursor = compound.IonPolarity == IonPolarity.Negative ? compound.Mass / z - c_Proton : compound.Mass / z + c_Proton;
            PSetExtractSpectrum request = new PSetExtractSpectrum();
            request.MSLevelFilter = MSLevel.MSMS;
            request.IonPolarityFilter = compound.IonPolarity;
            request.ScanRange.Add(new MinMaxRange(compound.StartTime, compound.EndTime));
            request.MzOfInterestFilter.Add(new CenterWidthRange(precursor, 1.0));
            ISpectrum[] spectra = dataAccess.ReadSpectrum(request, null);
            if (spectra == null || spectra.Length == 0 || spectra[0].Count == 0)
            {
                return null;
            }
            ((IMassSpectrum)spectra[0]).Description.CpdMiningAlgorithm = CpdMiningAlgorithm.mxt;
            return spectra[0];
        }

        public IFindCpdResults FindCompounds(IFindCompoundsParameters parameters)
        {
            FindCpdsMassHunterParameters p = parameters as FindCpdsMassHunterParameters;
            if (p == null || p.DataAccess == null)
            {
                throw new ArgumentException("parameters are not correct type for this algorithm");
            }
            IPSetMassHunterProcessing pset = p.ProcessingParameters ?? new PSetMassHunterProcessing();
            IFindCpdResults results = new FindCpdResults();
            results.CpdResultList = new CoreList<ICpdResult>();
            int number = p.FirstCompoundNumber > 0 ? p.FirstCompoundNumber : 1;
            IRange timeRange = pset.LimitedAcqTimeRange ? pset.AcqTimeRange : null;
            if (timeRange == null && p.TimeRangeFilters != null && p.TimeRangeFilters.UseRanges && !p.TimeRangeFilters.Ranges.IsEmpty())
            {
                timeRange = p.TimeRangeFilters.Ranges[0];
            }
            IRange mzRange = pset.LimitedMzRange ? pset.MzRange : null;
            double rtTolerance = pset.UseChromRTPeakWidth ? pset.ChromRTPeaKWidth / 2.0 : 0.05;
            int maxZ = pset.MaximumZ > 0 ? (int)pset.MaximumZ : 2;
            foreach (IonPolarity polarity in new IonPolarity[] { IonPolarity.Positive, IonPolarity.Negative })
            {
                Notify(polarity == IonPolarity.Positive ? 10 : 50);
                List<IonTrace> traces = IonTraceFeatureFinder.FindTraces(p.DataAccess, polarity, timeRange, mzRange,
                    pset.PeakHeightAbsThreshold, c_Ppm, m_cancelIndicator);
                if (m_cancelIndicator.Cancel)
                {
                    return results;
                }
                foreach (IonFeature feature in IonTraceFeatureFinder.GroupIsotopes(traces, maxZ, rtTolerance, c_Ppm))
                {
                    results.CpdResultList.Add(MakeResult(feature, polarity, pset, p, number++));
                }
            }
            results.MaxUsedGroupNumber = number - 1;
            Notify(100);
            return results;
        }

        private ICpdResult MakeResult(IonFeature feature, IonPolarity polarity, IPSetMassHunterProcessing pset, FindCpdsMassHunterParameters p, int number)
        {
            IonTrace lowest = feature.Lowest;
            IonTrace largest = feature.Largest;
            Compound compound = new Compound();
            compound.CompoundNumber = number;
            // The extractor's compounds and their data carry its mining algorithm (mxt), under which
            // formula generation takes their spectra as accurate mass data and their peaks as the ions.
            compound.CpdMiningAlgorithm = CpdMiningAlgorithm.mxt;
            compound.AlgorithmName = "Find by Molecular Feature";
            // The finder that made the compound, as the commands look it up (re-extraction, formula generation).
            compound.SetCpdDetails(typeof(FindCpdsMassHunter), new Qualitative.ManualCompoundDetails(typeof(FindCpdsMassHunter), SpecType.CompoundSpectrum, null));
            compound.DataFileName = p.AnalysisFileName;
            compound.IonPolarity = polarity;
            compound.Mass = polarity == IonPolarity.Negative ? (lowest.Mz + c_Proton) * feature.Z : (lowest.Mz - c_Proton) * feature.Z;
            compound.RetentionTime = largest.ApexTime;
            compound.StartTime = largest.Start;
            compound.EndTime = largest.End;
            compound.Width = largest.Fwhm;
            compound.Height = largest.ApexHeight;
            compound.Area = largest.Area;
            compound.Volume = feature.Volume;
            compound.Abundance = largest.ApexHeight;
            compound.BasePeakMz = largest.Mz;
            compound.MinZ = feature.Z;
            compound.MaxZ = feature.Z;
            compound.ZCount = 1;
            compound.IonCount = feature.Ions.Count;
            compound.AcquisitionMetaData = p.DataAccess.AcquisitionMetaData;

            CpdResult result = new CpdResult();
            ICpdResult r = result;
            r.Compound = compound;
            r.FxDataList = FXDataCoreListCreator != null ? FXDataCoreListCreator.CreateFXCoreList() : new CoreList<IFXData>();
            string species = polarity == IonPolarity.Negative ? "(M-H)-" : "(M+H)+";
            if (feature.Z > 1)
            {
                species = polarity == IonPolarity.Negative ? "[M-" + feature.Z + "H]" + feature.Z + "-" : "[M+" + feature.Z + "H]" + feature.Z + "+";
            }
            IMassSpectrum spectrum = IonTraceFeatureFinder.Spectrum(feature, polarity, CpdMiningAlgorithm.mxt, SpecType.CompoundSpectrum, species);
            spectrum.Description.CompoundNumber = number;
            MfeEvidenceResults evidence = new MfeEvidenceResults();
            foreach (IonTrace t in feature.Ions)
            {
                MsPeakInfo info = new MsPeakInfo();
                info.Mz = t.Mz;
                info.Abundance = t.ApexHeight;
                info.IonSpecies = species;
                evidence.PeakInfo.Add(info);
            }
            spectrum.ResultList.Add(evidence);
            r.FxDataList.Add(spectrum);
            IChromatogram chromatogram = IonTraceFeatureFinder.Chromatogram(p.DataAccess, feature, polarity, c_Ppm);
            if (chromatogram != null)
            {
                chromatogram.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.mxt;
                r.FxDataList.Add(chromatogram);
                r.KeyChromatogram = chromatogram;
            }
            if (pset.ExtractRawSpectra)
            {
                ISpectrum raw = ExtractRawSpectrum(compound, p.DataAccess);
                if (raw != null)
                {
                    r.FxDataList.Add(raw);
                }
            }
            return result;
        }

        /// <summary>The compound's chromatogram and spectrum, extracted again from the data file; asked for
        /// the merged MS/MS spectrum (formula generation on MS/MS data), the MS/MS scans of its precursor;
        /// asked for its centroid spectrum (the compare viewer's spectra), its spectrum alone as a centroid one.</summary>
        public List<IFXData> GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type, IDataAccess dataAccess, IParameterSet resultOptions)
        {
            List<IFXData> data = new List<IFXData>();
            // The compound's MS/MS result (the compare viewer's MS/MS pane) is its MS/MS spectrum too.
            if (type == CpdDataObjectType.MsMsSpecAbundAdjMerged || type == CpdDataObjectType.Compound_MSResult)
            {
                ISpectrum msms = ExtractMsMsSpectrum(compound, dataAccess);
                if (msms != null)
                {
                    data.Add(msms);
                }
                return data;
            }
            if (type == CpdDataObjectType.Compound_MIA)
            {
                ISpectrum centroid = ExtractRawSpectrum(compound, dataAccess);
                if (centroid != null)
                {
                    centroid.Description.SpecType = SpecType.Centroid;
                    data.Add(centroid);
                }
                return data;
            }
            IChromatogram eic = ExtractEicWithCpdDetails(resultOptions as IPSetMassHunterProcessing, compound, dataAccess);
            if (eic != null)
            {
                data.Add(eic);
            }
            ISpectrum raw = ExtractRawSpectrum(compound, dataAccess);
            if (raw != null)
            {
                data.Add(raw);
            }
            return data;
        }

        private void Notify(int percent)
        {
            EventHelper.FireEventSynchronously(ProgressEvent, this, new ProgressEventArgs(ProgressStage.InProgress, "Finding molecular features", percent));
        }
    }
}
