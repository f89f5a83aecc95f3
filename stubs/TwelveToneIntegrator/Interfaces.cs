// Stand-in for the outside chromatogram integrator library (see TwelveTone.cs): the signal and
// peak contracts its callers use.
using System;

namespace Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces
{
    /// <summary>A signal to integrate: X (ascending) and Y values of equal length.</summary>
    public interface ISignalData
    {
        double[] XValues { get; }

        double[] YValues { get; }

        /// <summary>Unit of the X values; with minutes, areas come out in signal units times seconds.</summary>
        TimeUnitType XUnitType { get; set; }
    }

    /// <summary>The baseline under a peak.</summary>
    public interface IBaseline
    {
        /// <summary>Baseline value at an X value.</summary>
        double GetYValue(double x);
    }

    /// <summary>The kind of a peak (how its baseline and neighbours separate it).</summary>
    public enum PeakTypeEnum
    {
        Unknown = 0,
        /// <summary>A peak on its own baseline (baseline to baseline).</summary>
        SingleType3,
        /// <summary>First peak of a group: ends at a drop line to the next peak.</summary>
        PartialTypeRight,
        /// <summary>Last peak of a group: starts at a drop line from the previous peak.</summary>
        PartialTypeLeft,
        DoublePartialTypeRight,
        MergedPartialTypeLeft,
        MergedPartialTypeRight,
        /// <summary>A peak between two drop lines.</summary>
        MergedPartialTypeBoth,
        SkimPartialLeft,
        SkimPartialRight,
        SkimPartialBoth,
        PartialLeft,
        PartialRight,
        PartialBoth,
        Negative,
        ValleyLongTail,
        FrontSkim,
        TailSkim,
        TangentSkim,
        SkimSpikeSpoofValley,
        SkimSpikeSpoofPeak,
        ShoulderTID,
        ShoulderLeft,
        ShoulderRight,
        ShoulderSpoofPeak,
        ShoulderSpoofValley,
    }

    /// <summary>A peak found by the integrator. Times are in the signal's X unit.</summary>
    public interface IPeak
    {
        /// <summary>Apex time (interpolated).</summary>
        double RetentionTime { get; }

        /// <summary>Height at the apex above the baseline.</summary>
        double RetentionHeight { get; }

        /// <summary>Baseline value at the apex.</summary>
        float RetentionBase { get; }

        /// <summary>Area above the baseline between start and end.</summary>
        double Area { get; }

        double StartTime { get; }

        /// <summary>Signal above the baseline at the start.</summary>
        double StartHeight { get; }

        double EndTime { get; }

        /// <summary>Signal above the baseline at the end.</summary>
        double EndHeight { get; }

        /// <summary>Baseline value at the start.</summary>
        double StartBase { get; }

        /// <summary>Baseline value at the end.</summary>
        double EndBase { get; }

        /// <summary>Width at half height.</summary>
        double Width { get; }

        /// <summary>Two letters: how the peak starts and ends (B baseline, V valley drop line).</summary>
        string PeakCode { get; }

        PeakTypeEnum PeakType { get; }

        /// <summary>Bit flags: 1 negative peak (its heights and area are given as positive values).</summary>
        uint PeakFlags { get; }

        IBaseline Base { get; }
    }
}
