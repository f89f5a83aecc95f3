using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One compound of the acquisition method identified in the data (for example an MRM
    /// transition the method names).
    /// </summary>
    public interface IAcqMethodIdentificationHit
    {
        long ID { get; set; }

        bool Best { get; set; }

        string CompoundName { get; set; }

        string CasId { get; set; }

        double CollisionEnergy { get; set; }

        double FragmentorVoltage { get; set; }

        bool Highlighted { get; set; }

        IonPolarity IonPolarity { get; set; }

        MSScanType MSScanType { get; set; }

        double PrecursorIon { get; set; }

        double ProductIon { get; set; }

        double MatchScore { get; set; }
    }

    /// <summary>
    /// The acquisition-method identifications of a compound; one of them is the best.
    /// </summary>
    public interface IAcqMethodIdentificationResults : IList<IAcqMethodIdentificationHit>
    {
        IList<IAcqMethodIdentificationHit> Hits { get; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        void ClearBestFlags();

        IAcqMethodIdentificationHit GetBest();

        IAcqMethodIdentificationHit GetHighlightedHit();

        DataSet GetDataSet();

        void SetAsBest(long hitID);

        void SetHighlightedHit(long hitID);
    }

    /// <summary>
    /// One MRM transition of the acquisition method: the compound it is for, its precursor and
    /// product m/z and its collision energy.
    /// </summary>
    public class MrmTransitionInfo
    {
        public MrmTransitionInfo(string compoundName, double precursorMz, double productMz, double collisionEnergy)
        {
            CompoundName = compoundName;
            PrecursorMz = precursorMz;
            ProductMz = productMz;
            CollisionEnergy = collisionEnergy;
        }

        public string CompoundName { get; set; }

        public double PrecursorMz { get; set; }

        public double ProductMz { get; set; }

        public double CollisionEnergy { get; set; }
    }
}
