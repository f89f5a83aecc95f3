// Stand-in for the maker's unit-mass spectral library search engine (it is here rather than in
// stubs/ because its filter takes the program's ranges): scores the spectra of a .L or XML library
// (stubs/LibrarySearch) against a spectrum with a dot product of square-root abundances, peaks
// paired at unit mass (nominal m/z) or within a ppm tolerance, and lowers the scores of compounds
// whose retention time lies outside the allowed window.
using System;
using System.Collections.Generic;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How the peaks of two spectra are paired: by nominal m/z or within a ppm tolerance.</summary>
    public enum LibrarySearchMassAccuracy
    {
        Unit,
        Accurate,
    }

    /// <summary>How a retention time difference is scored.</summary>
    public enum RTMatchFactorType
    {
        /// <summary>Retention times are not compared.</summary>
        None,

        /// <summary>No penalty within RTRangeNoPenalty, rising linearly to the full penalty at RTRange.</summary>
        Decay,

        /// <summary>No penalty within RTRange, the full penalty outside it.</summary>
        Step,
    }

    /// <summary>How the retention time penalty lowers a score.</summary>
    public enum RTPenaltyType
    {
        /// <summary>Only outside the window, by at most MaxRTPenalty.</summary>
        If,

        /// <summary>By the penalty fraction of the whole score.</summary>
        Or,
    }

    /// <summary>The settings of a unit-mass library search.</summary>
    public class LibrarySearchParams
    {
        public double MinMz;
        public double RatioPercentUncertainty;
        public int MaxHitCount = 10;
        public double MinMatchScore;
        public bool NISTCompatibility;
        public bool ScreeningEnabled;
        public double AccurateMassPpmTolerance = 20;
        public string RTCalibrationFile;
        public RTMatchFactorType RTMatchFactorType = RTMatchFactorType.None;
        public double RTRange;
        public double RTRangeNoPenalty;
        public RTPenaltyType RTPenaltyType = RTPenaltyType.If;
        public double MaxRTPenalty;
    }

    /// <summary>What a library spectrum must share with the searched one.</summary>
    public class SpectrumSearchFilter
    {
        public IonPolarity Polarity = IonPolarity.Unassigned;
        public MSScanType ScanMode = MSScanType.UNASSIGNED;
        /// <summary>The selected (precursor) m/z a library spectrum that has one must have; null for any.</summary>
        public IRange SelectedMzRange;
        /// <summary>The retention time (minutes) compared with the compounds' when scoring does.</summary>
        public double RetentionTime = double.NaN;
    }

    /// <summary>A library spectrum that matched, with its match factor (0 to 100).</summary>
    public class CandidateHit
    {
        private readonly int? m_SpectrumId;
        private readonly double m_MatchFactor;

        public CandidateHit(int? spectrumId, double matchFactor)
        {
            m_SpectrumId = spectrumId;
            m_MatchFactor = matchFactor;
        }

        public int SpectrumId
        {
            get { return m_SpectrumId.Value; }
        }

        public double MatchFactor
        {
            get { return m_MatchFactor; }
        }
    }

    /// <summary>The compound of a library spectrum.</summary>
    public class LibraryCompoundInfo
    {
        public string CompoundName;
        public string Formula;
        public double MolecularWeight;
        /// <summary>In minutes; 0 when the library gives none.</summary>
        public double RetentionTime;
        /// <summary>The CAS number.</summary>
        public string ReferenceNumber;
    }

    /// <summary>Compound and spectrum look-up by spectrum id.</summary>
    public interface INistLibrarySearch
    {
        LibraryCompoundInfo GetCompoundInfo(int spectrumId);

        void GetSpectrum(int spectrumId, ref double[] mz, ref double[] abundance);
    }

    /// <summary>Searches one spectral library by dot product.</summary>
    public class DotProductSearch
    {
        private readonly SearchableLibrary m_Library;
        private readonly LibrarySearchParams m_Params;

        public DotProductSearch(string libraryPath, MSLibraryFormat format, LibrarySearchParams searchParams)
        {
            ILibrary library = LibraryManager.GetInstance().OpenLibrary(libraryPath);
            if (library == null)
            {
                throw new FileNotFoundException("The spectral library cannot be read: " + libraryPath, libraryPath);
            }
            m_Library = new SearchableLibrary(library);
            m_Params = searchParams ?? new LibrarySearchParams();
        }

        public LibrarySearchParams LibrarySearchParams
        {
            get { return m_Params; }
        }

        /// <summary>The library, for compound and spectrum look-up (it is also the ILibrary).</summary>
        public INistLibrarySearch Library
        {
            get { return m_Library; }
        }

        public List<CandidateHit> Search(double[] mz, double[] abundance, LibrarySearchMassAccuracy accuracy)
        {
            return Search(mz, abundance, null, accuracy);
        }

        public List<CandidateHit> Search(double[] mz, double[] abundance, double retentionTime, LibrarySearchMassAccuracy accuracy)
        {
            SpectrumSearchFilter filter = new SpectrumSearchFilter();
            filter.RetentionTime = retentionTime;
            return Search(mz, abundance, filter, accuracy);
        }

        /// <summary>
        /// The library spectra passing the filter, scored against the spectrum, best first; those
        /// below the minimum score are left out, at most MaxHitCount are kept.
        /// </summary>
        public List<CandidateHit> Search(double[] mz, double[] abundance, SpectrumSearchFilter filter, LibrarySearchMassAccuracy accuracy)
        {
            List<CandidateHit> hits = new List<CandidateHit>();
            foreach (LibraryDataSet.SpectrumRow spectrum in m_Library.GetSpectra())
            {
                if (spectrum.IsMzValuesNull() || spectrum.IsAbundanceValuesNull() || !Passes(spectrum, filter))
                {
                    continue;
                }
                double score = MatchFactor(mz, abundance, spectrum.GetMZs(), spectrum.GetAbundances(), accuracy);
                if (filter != null && !double.IsNaN(filter.RetentionTime) && m_Params.RTMatchFactorType != RTMatchFactorType.None)
                {
                    score = PenalizeRetentionTime(score, filter.RetentionTime, m_Library.CompoundOf(spectrum));
                }
                if (score >= m_Params.MinMatchScore && score > 0)
                {
                    hits.Add(new CandidateHit(spectrum.SpectrumID, score));
                }
            }
            hits.Sort((a, b) => b.MatchFactor.CompareTo(a.MatchFactor));
            if (m_Params.MaxHitCount > 0 && hits.Count > m_Params.MaxHitCount)
            {
                hits.RemoveRange(m_Params.MaxHitCount, hits.Count - m_Params.MaxHitCount);
            }
            return hits;
        }

        private static bool Passes(LibraryDataSet.SpectrumRow spectrum, SpectrumSearchFilter filter)
        {
            if (filter == null)
            {
                return true;
            }
            if (filter.Polarity != IonPolarity.Unassigned && !spectrum.IsIonPolarityNull() && Polarity(spectrum.IonPolarity) != filter.Polarity)
            {
                return false;
            }
            if (filter.SelectedMzRange != null && !filter.SelectedMzRange.IsEmpty())
            {
                if (!spectrum.IsSelectedMZNull() && !filter.SelectedMzRange.IsValueWithinRange(spectrum.SelectedMZ))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The polarity a library names ("Positive", "+", ...); Unassigned when it names none.</summary>
        private static IonPolarity Polarity(string text)
        {
            if (text == "+")
            {
                return IonPolarity.Positive;
            }
            if (text == "-")
            {
                return IonPolarity.Negative;
            }
            try
            {
                return (IonPolarity)Enum.Parse(typeof(IonPolarity), text, true);
            }
            catch (ArgumentException)
            {
                return IonPolarity.Unassigned;
            }
        }

        /// <summary>
        /// The dot product of the square roots of the abundances of paired peaks, over the norms of
        /// both spectra, as 0 to 100. Peaks below MinMz are left out.
        /// </summary>
        private double MatchFactor(double[] mz, double[] abundance, double[] libMz, double[] libAbundance, LibrarySearchMassAccuracy accuracy)
        {
            double dot = 0, norm = 0, libNorm = 0;
            bool[] used = new bool[libMz.Length];
            for (int j = 0; j < libMz.Length; j++)
            {
                if (libMz[j] >= m_Params.MinMz)
                {
                    libNorm += libAbundance[j];
                }
            }
            for (int i = 0; i < mz.Length; i++)
            {
                if (mz[i] < m_Params.MinMz || abundance[i] <= 0)
                {
                    continue;
                }
                norm += abundance[i];
                int best = -1;
                for (int j = 0; j < libMz.Length; j++)
                {
                    if (!used[j] && libMz[j] >= m_Params.MinMz && Pairs(mz[i], libMz[j], accuracy)
                        && (best < 0 || Math.Abs(libMz[j] - mz[i]) < Math.Abs(libMz[best] - mz[i])))
                    {
                        best = j;
                    }
                }
                if (best >= 0)
                {
                    used[best] = true;
                    dot += Math.Sqrt(abundance[i] * libAbundance[best]);
                }
            }
            if (norm <= 0 || libNorm <= 0)
            {
                return 0;
            }
            return Math.Min(1.0, dot * dot / (norm * libNorm)) * 100.0;
        }

        private bool Pairs(double mz, double libMz, LibrarySearchMassAccuracy accuracy)
        {
            if (accuracy == LibrarySearchMassAccuracy.Unit)
            {
                return Math.Round(mz) == Math.Round(libMz);
            }
            return Math.Abs(mz - libMz) <= mz * m_Params.AccurateMassPpmTolerance / 1e6;
        }

        /// <summary>
        /// Lowers a score by the fraction of the window the retention time difference is outside
        /// of: up to MaxRTPenalty points (If), or that fraction of the score (Or).
        /// </summary>
        private double PenalizeRetentionTime(double score, double retentionTime, LibraryDataSet.CompoundRow compound)
        {
            if (compound == null || compound.IsRetentionIndexNull())
            {
                return score;
            }
            double difference = Math.Abs(compound.RetentionIndex / 60.0 - retentionTime);
            double fraction;
            if (m_Params.RTMatchFactorType == RTMatchFactorType.Step)
            {
                fraction = difference <= m_Params.RTRange ? 0 : 1;
            }
            else if (difference <= m_Params.RTRangeNoPenalty)
            {
                fraction = 0;
            }
            else if (difference >= m_Params.RTRange || m_Params.RTRange <= m_Params.RTRangeNoPenalty)
            {
                fraction = 1;
            }
            else
            {
                fraction = (difference - m_Params.RTRangeNoPenalty) / (m_Params.RTRange - m_Params.RTRangeNoPenalty);
            }
            if (m_Params.RTPenaltyType == RTPenaltyType.If)
            {
                return Math.Max(0, score - fraction * m_Params.MaxRTPenalty);
            }
            return score * (1 - fraction);
        }

        /// <summary>A library with compound and spectrum look-up by spectrum id.</summary>
        private class SearchableLibrary : INistLibrarySearch, ILibrary
        {
            private readonly ILibrary m_Library;

            public SearchableLibrary(ILibrary library)
            {
                m_Library = library;
            }

            public LibraryDataSet.CompoundRow CompoundOf(LibraryDataSet.SpectrumRow spectrum)
            {
                foreach (LibraryDataSet.CompoundRow compound in m_Library.GetCompounds())
                {
                    if (compound.CompoundID == spectrum.CompoundID)
                    {
                        return compound;
                    }
                }
                return null;
            }

            public LibraryCompoundInfo GetCompoundInfo(int spectrumId)
            {
                LibraryDataSet.SpectrumRow spectrum = m_Library.GetSpectrumById(spectrumId);
                LibraryDataSet.CompoundRow compound = spectrum == null ? null : CompoundOf(spectrum);
                if (compound == null)
                {
                    throw new ArgumentException("The library holds no compound for spectrum " + spectrumId + ".");
                }
                LibraryCompoundInfo info = new LibraryCompoundInfo();
                info.CompoundName = compound.IsCompoundNameNull() ? string.Empty : compound.CompoundName;
                info.Formula = compound.IsFormulaNull() ? string.Empty : compound.Formula;
                info.MolecularWeight = compound.IsMolecularWeightNull() ? 0 : compound.MolecularWeight;
                info.RetentionTime = compound.IsRetentionIndexNull() ? 0 : compound.RetentionIndex / 60.0;
                info.ReferenceNumber = compound.IsCASNumberNull() ? string.Empty : compound.CASNumber;
                return info;
            }

            public void GetSpectrum(int spectrumId, ref double[] mz, ref double[] abundance)
            {
                LibraryDataSet.SpectrumRow spectrum = m_Library.GetSpectrumById(spectrumId);
                mz = spectrum.GetMZs();
                abundance = spectrum.GetAbundances();
            }

            public LibraryDataSet.CompoundRow[] GetCompounds() { return m_Library.GetCompounds(); }
            public LibraryDataSet.SpectrumRow[] GetSpectra() { return m_Library.GetSpectra(); }
            public LibraryDataSet SelectCompounds(string filter) { return m_Library.SelectCompounds(filter); }
            public LibraryDataSet.CompoundRow FindCompoundByCASNumber(string casNumber) { return m_Library.FindCompoundByCASNumber(casNumber); }
            public LibraryDataSet.SpectrumRow GetSpectrumById(int spectrumId) { return m_Library.GetSpectrumById(spectrumId); }
        }
    }

    /// <summary>Reads the structures (MOL text) of a library's compounds by CAS number.</summary>
    public class StructureReader
    {
        private readonly ILibrary m_Library;

        public StructureReader(string libraryPath)
        {
            m_Library = LibraryManager.GetInstance().OpenLibrary(libraryPath);
        }

        /// <summary>The structure of the compound of a CAS number; null when there is none.</summary>
        public string ReadStructureData(string casNumber)
        {
            LibraryDataSet.CompoundRow compound = m_Library == null ? null : m_Library.FindCompoundByCASNumber(casNumber);
            return compound == null || compound.IsMolFileNull() ? null : compound.MolFile;
        }
    }
}
