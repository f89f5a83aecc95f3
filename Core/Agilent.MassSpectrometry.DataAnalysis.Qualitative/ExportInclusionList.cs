using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Exports the compounds found in each selected analysis as a precursor inclusion/exclusion
    /// list (.csv) for a following MS/MS acquisition: one line per compound and charge state with
    /// the precursor m/z, the retention time and its window, and the charge state's priority,
    /// filtered and sorted as the inclusion list options say.
    /// </summary>
    public class ExportInclusionList : ExportBase
    {
        /// <summary>Mass of a proton, which each charge adds to the neutral mass.</summary>
        private const double ProtonMass = 1.00727646688;

        public ExportInclusionList(IAppState appState)
            : base(appState)
        {
        }

        public override void Export(IExportSettings p)
        {
            IPSetExportInclusionList options = p.ExportInclusionListOptions ?? new PSetExportInclusionList();
            foreach (IAnalysis analysis in GetAnalyses(p))
            {
                if (m_CancelIndicator.Cancel)
                {
                    return;
                }
                List<ICompound> compounds = GetCompounds(analysis, options.HighlightedCpds);
                if (options.UseMinIonAbundance)
                {
                    compounds.RemoveAll(c => c.Abundance < options.MinimunIonAbundance);
                }
                if (options.LimitPrecursorIons && compounds.Count > options.PrecursorIonLimit)
                {
                    compounds.Sort((a, b) => b.Abundance.CompareTo(a.Abundance));
                    compounds.RemoveRange((int)options.PrecursorIonLimit, compounds.Count - (int)options.PrecursorIonLimit);
                }
                compounds.Sort((a, b) => options.SortAscending ? a.RetentionTime.CompareTo(b.RetentionTime) : b.RetentionTime.CompareTo(a.RetentionTime));

                using (StreamWriter writer = new StreamWriter(GetOutputFile(p, analysis, ".csv"), false, new UTF8Encoding(false)))
                {
                    writer.WriteLine("Type," + options.ExpInclusionListFormat.ToString());
                    writer.WriteLine("Prec. m/z,Z,Ret. Time (min),Delta Ret. Time (min),Priority,Cpd");
                    foreach (ICompound c in compounds)
                    {
                        double deltaTime = Math.Max(c.RetentionTime * options.RetentionTimePercent / 100.0, options.RetentionTimeMin);
                        foreach (int z in ChargeStates(c, options))
                        {
                            double mz = (c.Mass + z * ProtonMass) / z;
                            writer.WriteLine(string.Join(",", new string[]
                            {
                                Text(Math.Round(mz, 5)), z.ToString(CultureInfo.InvariantCulture), Text(c.RetentionTime), Text(deltaTime),
                                options.GetPriorityForChargeState(z).ToString(CultureInfo.InvariantCulture),
                                c.CompoundNumber.ToString(CultureInfo.InvariantCulture)
                            }));
                        }
                    }
                }
            }
            NotifyProgress(ProgressStage.End, string.Empty, 100);
        }

        /// <summary>
        /// The charge states of a compound (1 when it has none), only the selected ones when the
        /// options specify charge states.
        /// </summary>
        private static List<int> ChargeStates(ICompound compound, IPSetExportInclusionList options)
        {
            List<int> states = new List<int>();
            int min = Math.Max(1, compound.MinZ);
            int max = Math.Max(min, compound.MaxZ);
            for (int z = min; z <= max; z++)
            {
                if (!options.SpecifyChargeStates || options.SelectedChargeStates == null
                    || options.SelectedChargeStates.Contains(z.ToString(CultureInfo.InvariantCulture)))
                {
                    states.Add(z);
                }
            }
            return states;
        }
    }
}
