using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The parameters of chromatogram deconvolution.</summary>
    public class AMDISDeconvParameters : IFindCompoundsParameters
    {
        public int FirstCompoundNumber { get; set; }

        public int FirstGroupNumber { get; set; }

        public string AnalysisFileName { get; set; }

        public IDataAccess DataAccess { get; set; }

        /// <summary>The time ranges to look in (none used: the whole run).</summary>
        public IPSetRangeCollection SelectedTimeRange { get; set; }

        /// <summary>The deconvolution settings (thresholds, what to extract).</summary>
        public IPSetAMDISSettings ChromDeconvSettings { get; set; }

        /// <summary>The filters of the components found (minimum heights and areas).</summary>
        public IPSetChromDeconvolutionCompound ChromDeconvFilter { get; set; }

        public PSetMSPeakFilter PSetMSPeakFilterForAgile { get; set; }

        public PSetChromPeakFilter PSetChromPeakFilterForAgile { get; set; }

        /// <summary>The start times of the data file's time segments.</summary>
        public double[] TimeSegStartPoints { get; set; }
    }

    /// <summary>
    /// Chromatogram deconvolution (a plain stand-in for the AMDIS engine): the MS scans' peaks are
    /// joined into ion traces, and all traces whose apexes coincide (within half the window) form
    /// one component, a compound at the apex of its largest ion with the component's spectrum
    /// (its ions at their apex heights). No model peak shapes, no separation of overlapping
    /// components, no noise analysis beyond the spectrum peak threshold.
    /// </summary>
    public class AMDISAlgorithm : IFindCompounds, IInterruptAlgorithm
    {
        private const double c_Ppm = 20.0;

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

        public IFindCpdResults FindCompounds(IFindCompoundsParameters parameters)
        {
            AMDISDeconvParameters p = parameters as AMDISDeconvParameters;
            if (p == null || p.DataAccess == null)
            {
                throw new ArgumentException("parameters are not correct type for this algorithm");
            }
            IFindCpdResults results = new FindCpdResults();
            results.CpdResultList = new CoreList<ICpdResult>();
            IRange timeRange = null;
            if (p.SelectedTimeRange != null && p.SelectedTimeRange.UseRanges && !p.SelectedTimeRange.Ranges.IsEmpty())
            {
                timeRange = p.SelectedTimeRange.Ranges[0];
            }
            IPSetAMDISSettings settings = p.ChromDeconvSettings;
            double minHeight = settings != null ? settings.SpectrumPeakThreshold : 0.0;
            double window = settings != null && settings.WindowSizeFactor > 0 ? 0.01 * settings.WindowSizeFactor : 0.05;
            Notify(10);
            List<IonTrace> traces = IonTraceFeatureFinder.FindTraces(p.DataAccess, IonPolarity.Mixed, timeRange, null, minHeight, c_Ppm, m_cancelIndicator);
            if (m_cancelIndicator.Cancel)
            {
                return results;
            }
            int number = p.FirstCompoundNumber > 0 ? p.FirstCompoundNumber : 1;
            List<IonFeature> components = IonTraceFeatureFinder.GroupCoeluting(traces, window / 2.0);
            foreach (IonFeature component in components)
            {
                IonTrace largest = component.Largest;
                if (!Passes(component, p.ChromDeconvFilter, components))
                {
                    continue;
                }
                Compound compound = new Compound();
                compound.CompoundNumber = number;
                compound.CpdMiningAlgorithm = CpdMiningAlgorithm.AMDIS;
                compound.AlgorithmName = "Find by Chromatogram Deconvolution";
                // The finder that made the compound, as the commands look it up (re-extraction, formula generation).
                compound.SetCpdDetails(typeof(AMDISAlgorithm), new Qualitative.ManualCompoundDetails(typeof(AMDISAlgorithm), SpecType.AmdisDecon, null));
                compound.DataFileName = p.AnalysisFileName;
                compound.RetentionTime = largest.ApexTime;
                compound.StartTime = largest.Start;
                compound.EndTime = largest.End;
                compound.Width = largest.Fwhm;
                compound.Height = largest.ApexHeight;
                compound.Area = largest.Area;
                compound.Volume = component.Volume;
                compound.Abundance = largest.ApexHeight;
                compound.BasePeakMz = largest.Mz;
                compound.IonCount = component.Ions.Count;
                compound.AcquisitionMetaData = p.DataAccess.AcquisitionMetaData;

                CpdResult result = new CpdResult();
                ICpdResult r = result;
                r.Compound = compound;
                r.FxDataList = FXDataCoreListCreator != null ? FXDataCoreListCreator.CreateFXCoreList() : new CoreList<IFXData>();
                IMassSpectrum spectrum = IonTraceFeatureFinder.Spectrum(component, IonPolarity.Mixed, CpdMiningAlgorithm.AMDIS, SpecType.AmdisDecon, string.Empty);
                spectrum.Description.CompoundNumber = number;
                r.FxDataList.Add(spectrum);
                if (settings == null || settings.ExtractECC || settings.ExtractEIC)
                {
                    IChromatogram chromatogram = IonTraceFeatureFinder.Chromatogram(p.DataAccess, component, IonPolarity.Mixed, c_Ppm);
                    if (chromatogram != null)
                    {
                        chromatogram.Description.CpdMiningAlgorithm = CpdMiningAlgorithm.AMDIS;
                        r.FxDataList.Add(chromatogram);
                        r.KeyChromatogram = chromatogram;
                    }
                }
                results.CpdResultList.Add(result);
                number++;
            }
            results.MaxUsedGroupNumber = number - 1;
            Notify(100);
            return results;
        }

        /// <summary>The compound filters: minimum height and area, absolute or in percent of the largest component.</summary>
        private static bool Passes(IonFeature component, IPSetChromDeconvolutionCompound filter, List<IonFeature> all)
        {
            if (filter == null)
            {
                return true;
            }
            double maxHeight = 0, maxArea = 0;
            foreach (IonFeature f in all)
            {
                maxHeight = Math.Max(maxHeight, f.Largest.ApexHeight);
                maxArea = Math.Max(maxArea, f.Largest.Area);
            }
            double height = component.Largest.ApexHeight;
            double area = component.Largest.Area;
            if (filter.EnableMinimumAbsoluteHeight && height < filter.MinimumAbsoluteHeight) return false;
            if (filter.EnableMinimumPercentHeight && height < maxHeight * filter.MinimumPercentHeight / 100.0) return false;
            if (filter.EnableAbsoluteArea && area < filter.AbsoluteArea) return false;
            if (filter.EnableRelativeArea && area < maxArea * filter.RelativeArea / 100.0) return false;
            return true;
        }

        /// <summary>The compound's chromatogram (its base peak) and the spectrum averaged over its time.</summary>
        public List<IFXData> GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type, IDataAccess dataAccess, IParameterSet resultOptions)
        {
            List<IFXData> data = new List<IFXData>();
            IChromatogram eic = FindCpdsMassHunter.ExtractEicWithCpdDetails(null, compound, dataAccess);
            if (eic != null)
            {
                data.Add(eic);
            }
            ISpectrum raw = FindCpdsMassHunter.ExtractRawSpectrum(compound, dataAccess);
            if (raw != null)
            {
                data.Add(raw);
            }
            return data;
        }

        private void Notify(int percent)
        {
            EventHelper.FireEventSynchronously(ProgressEvent, this, new ProgressEventArgs(ProgressStage.InProgress, "Deconvoluting chromatograms", percent));
        }
    }
}
