using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Which steps the compound processing workflow runs (compound finding algorithm, database,
    /// formula and library searches, chromatograms to extract).
    /// </summary>
    public interface IPSetCpdProcessing : IParameterSet, IEquatable<IPSetCpdProcessing>
    {
        CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }
        bool DoDbSearch { get; set; }
        bool DoMfg { get; set; }
        bool SkipMfgForPeaksWithFormulas { get; set; }
        bool ExtractBPC { get; set; }
        bool ExtractSignal { get; set; }
        bool ExtractTIC { get; set; }
        bool ExtractTWC { get; set; }
        RangeCollection BpcMzRange { get; set; }
        IonPolarity ChromatogramPolarity { get; set; }
        DeviceType SignalDeviceType { get; set; }
        bool MatchSequences { get; set; }
        bool ShowOnlyIdentifiedCpds { get; set; }
        bool DoLibrarySearch { get; set; }
        new IPSetCpdProcessing Clone();
    }
}
