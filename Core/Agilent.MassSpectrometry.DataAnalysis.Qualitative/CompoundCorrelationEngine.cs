using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Aligns the compounds of a sample analysis with those of a reference analysis (compare
    /// analyses): each pair found is one differential compound, and so is each compound found in
    /// one analysis only.
    /// </summary>
    public interface ICompoundCorrelationEngine
    {
        /// <summary>
        /// The differential compounds of the two lists, in retention time order; the windows of
        /// the alignment parameters say which compounds are the same (defaults when null).
        /// </summary>
        IDifferentialCompoundList Run(IList<ICompound> referenceCompounds, IList<ICompound> sampleCompounds, IPSetAlignmentInfo alignment);
    }

    /// <summary>
    /// Aligns compounds by neutral mass and retention time. A reference and a sample compound are
    /// the same compound when their masses differ by no more than the mass window (the larger of
    /// the ppm window of the reference mass and the Da window) and their retention times by no
    /// more than the retention time window (the minutes window plus the percent window of the
    /// reference retention time). Pairs are taken closest first (the sum of the two differences,
    /// each over its window), so each compound is in one pair at most; the compounds left over
    /// are differential compounds with one side only.
    /// </summary>
    public class CompoundCorrelationEngine : ICompoundCorrelationEngine
    {
        public IDifferentialCompoundList Run(IList<ICompound> referenceCompounds, IList<ICompound> sampleCompounds, IPSetAlignmentInfo alignment)
        {
            if (alignment == null)
            {
                alignment = new PSetAlignmentInfo();
            }
            List<ICompound> references = new List<ICompound>(referenceCompounds ?? new ICompound[0]);
            List<ICompound> samples = new List<ICompound>(sampleCompounds ?? new ICompound[0]);

            List<Candidate> candidates = new List<Candidate>();
            for (int r = 0; r < references.Count; r++)
            {
                ICompound reference = references[r];
                if (reference == null)
                {
                    continue;
                }
                double massWindow = Math.Max(Math.Abs(reference.Mass) * alignment.MassWindowPpm * 1.0e-6, alignment.MassWindowDa);
                double rtWindow = alignment.RTMinutes + Math.Abs(reference.RetentionTime) * alignment.RTPercent / 100.0;
                for (int s = 0; s < samples.Count; s++)
                {
                    ICompound sample = samples[s];
                    if (sample == null)
                    {
                        continue;
                    }
                    double massDifference = Math.Abs(sample.Mass - reference.Mass);
                    double rtDifference = Math.Abs(sample.RetentionTime - reference.RetentionTime);
                    if (massDifference > massWindow || rtDifference > rtWindow)
                    {
                        continue;
                    }
                    double distance = (massWindow > 0 ? massDifference / massWindow : 0) + (rtWindow > 0 ? rtDifference / rtWindow : 0);
                    candidates.Add(new Candidate(r, s, distance));
                }
            }
            candidates.Sort((a, b) => a.Distance.CompareTo(b.Distance));

            bool[] referenceTaken = new bool[references.Count];
            bool[] sampleTaken = new bool[samples.Count];
            List<DifferentialCompound> result = new List<DifferentialCompound>();
            foreach (Candidate candidate in candidates)
            {
                if (referenceTaken[candidate.Reference] || sampleTaken[candidate.Sample])
                {
                    continue;
                }
                referenceTaken[candidate.Reference] = true;
                sampleTaken[candidate.Sample] = true;
                result.Add(new DifferentialCompound(references[candidate.Reference], samples[candidate.Sample]));
            }
            for (int r = 0; r < references.Count; r++)
            {
                if (!referenceTaken[r] && references[r] != null)
                {
                    result.Add(new DifferentialCompound(references[r], null));
                }
            }
            for (int s = 0; s < samples.Count; s++)
            {
                if (!sampleTaken[s] && samples[s] != null)
                {
                    result.Add(new DifferentialCompound(null, samples[s]));
                }
            }

            // Stable order: by retention time, then as found.
            List<KeyValuePair<int, DifferentialCompound>> ordered = new List<KeyValuePair<int, DifferentialCompound>>();
            for (int i = 0; i < result.Count; i++)
            {
                ordered.Add(new KeyValuePair<int, DifferentialCompound>(i, result[i]));
            }
            ordered.Sort((a, b) =>
            {
                int c = a.Value.RetentionTime.CompareTo(b.Value.RetentionTime);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            DifferentialCompoundList list = new DifferentialCompoundList();
            foreach (KeyValuePair<int, DifferentialCompound> entry in ordered)
            {
                list.Add(entry.Value);
            }
            return list;
        }

        private struct Candidate
        {
            public readonly int Reference;
            public readonly int Sample;
            public readonly double Distance;

            public Candidate(int reference, int sample, double distance)
            {
                Reference = reference;
                Sample = sample;
                Distance = distance;
            }
        }
    }
}
