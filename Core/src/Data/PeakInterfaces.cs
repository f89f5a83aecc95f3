using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A result attached to a data object or compound (peak list, noise, identification...).</summary>
    public interface IResult : ICloneable
    {
        /// <summary>Puts this result's values (e.g. of its best hit) into the compound's attributes.</summary>
        void SynchronizeCompoundResultAttributes(ICompound compound);

        /// <summary>Removes the values this result put into the compound's attributes.</summary>
        void ClearCompoundResultAttributes(ICompound compound);

        /// <summary>True for an identification result.</summary>
        bool ContainIDResult();
    }

    /// <summary>The results of a data object or compound, at most one per result type.</summary>
    public interface IResultList : IEnumerable<IResult>, ICloneable
    {
        int Count { get; }

        IResult this[int index] { get; }

        /// <summary>Adds the result, replacing one of the same type.</summary>
        void Add(IResult result);

        void Remove(IResult result);

        /// <summary>The result that is of the type (class or interface), or null.</summary>
        IResult ResultOfType(Type type);

        /// <summary>Tells the list that a result changed (raised as ItemChanged).</summary>
        void ItemHasChanged(IResult result);

        new IResultList Clone();

        event EventHandler ItemChanged;
    }

    /// <summary>A peak: its values are result attributes.</summary>
    public interface IPeak : IResultAttributes, ICloneable
    {
        /// <summary>Key of the peak, unique within its list.</summary>
        int ID { get; set; }

        double CenterX { get; set; }

        double Height { get; set; }

        double Area { get; set; }

        /// <summary>Largest Y of the data between the peak's start and end.</summary>
        double MaxY { get; set; }

        int StartIndex { get; set; }

        int EndIndex { get; set; }

        bool Highlighted { get; set; }

        /// <summary>The label shown at the peak.</summary>
        string Label { get; set; }

        Color Color { get; set; }

        bool IsSpecial { get; set; }

        IResultAttributeDefinitions ResultAttributeDefinitions { get; }

        /// <summary>A copy of the peak.</summary>
        new IPeak Clone();
    }

    /// <summary>A chromatogram peak.</summary>
    public interface IChromPeak : IPeak
    {
        double StartX { get; set; }

        double EndX { get; set; }

        double StartY { get; set; }

        double EndY { get; set; }

        /// <summary>Width at half height.</summary>
        double Width { get; set; }

        double WidthInMinutes { get; }

        double FullWidthAtHalfMaximum { get; }

        PeakFlags PeakType { get; set; }

        double SignalToNoise { get; set; }

        int CompoundNumber { get; set; }

        string CompoundName { get; set; }

        /// <summary>Baseline under the peak: value at StartX and slope.</summary>
        double[] BaselineCoefficients { get; set; }

        bool ValidIndices { get; set; }

        string Notes { get; set; }

        new IChromPeak Clone();
    }

    /// <summary>A peak of an MS chromatogram.</summary>
    public interface IMsChromPeak : IChromPeak
    {
        double BasePeakMz { get; set; }

        double AccumulationTime { get; set; }
    }

    /// <summary>A mass spectrum peak.</summary>
    public interface IMsPeak : IPeak
    {
        int ChargeState { get; set; }

        /// <summary>Isotope cluster number (0: none).</summary>
        int IsotopeCluster { get; set; }

        string IonSpecies { get; set; }

        bool SaturationWarning { get; set; }

        double CalculatedMz { get; set; }

        bool CalculatedMzIsAnchor { get; set; }

        ObservedIonType ObservedIonType { get; set; }

        string GeneratedMolecularFormula { get; set; }

        string GeneratedFormulaIonSpecies { get; set; }

        string ReferenceMolecularFormula { get; set; }

        string ReferenceIonSpecies { get; set; }

        string TargetCpdIonSpecies { get; set; }

        string SummaryMolecularFormula { get; }

        string ProductIonName { get; set; }

        double ProductIonMass { get; set; }

        int ProductIonCharge { get; set; }

        new IMsPeak Clone();
    }

    /// <summary>A list of peaks, in the order of their X.</summary>
    public interface IPeakList : IResult, IEnumerable<IPeak>
    {
        int Count { get; }

        IPeak this[int index] { get; }

        /// <summary>The peaks, in list order.</summary>
        IList<IPeak> Peaks { get; }

        void Add(IPeak peak);

        /// <summary>Index of the peak in the list, -1 when absent.</summary>
        int IndexOf(IPeak peak);

        bool Contains(IPeak peak);

        void Remove(IPeak peak);

        void RemoveAt(int index);

        void Clear();

        new IPeakList Clone();

        /// <summary>Whether the peaks are in order of their X (either way).</summary>
        bool IsSorted { get; }

        /// <summary>The order of the peaks' X (Ascending unless they fall).</summary>
        SortDirection SortDirection { get; }

        /// <summary>Orders the peaks by the attribute, ascending (peaks without it by their X).</summary>
        void Sort(ResultAttribute attribute);

        /// <summary>Turns the order of the peaks around.</summary>
        void Reverse();

        /// <summary>Index of the peak with the ID, -1 when none.</summary>
        int IndexFromID(int id);

        IPeak PeakWithID(int id);

        bool IsReportable { get; set; }

        /// <summary>Largest peak height (0 when empty).</summary>
        double MaxHeight { get; }

        /// <summary>Index of the peak whose attribute value is nearest to value, -1 when none.</summary>
        int NearestPeak(ResultAttribute attribute, double value, ClosestType closestType);

        /// <summary>IDs of the count peaks with the largest values of the attribute, largest first.</summary>
        List<int> PeaksWithLargestValue(ResultAttribute attribute, int count);

        /// <summary>IDs of the count most significant peaks by the attribute(s).</summary>
        List<int> MostSignificantPeaks(ResultAttribute attribute, SignificantPeaks order, int count);

        /// <summary>Removes the attribute's values from every peak.</summary>
        void ClearValues(ResultAttribute attribute);

        /// <summary>Sets each peak's label from the values of the attributes.</summary>
        void AssignLabels(List<ResultAttribute> attributes);

        INoiseResult NoiseResults { get; set; }

        IResultAttributeDefinitions PeakAttributeDefinitions { get; }

        IResultAttributeDefinitions PeakListAttributeDefinitions { get; }

        IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType);

        /// <summary>The peaks as a table (one column per valued attribute).</summary>
        DataSet DataSet { get; }
    }

    /// <summary>Highlighting (selection) of the items of a list, by item ID.</summary>
    public interface IItemHighlighting
    {
        /// <summary>IDs of the highlighted items, in list order.</summary>
        List<int> GetHighLightedItems();

        bool IsAnyItemHighLighted();

        /// <summary>Highlights (or not) every item.</summary>
        void SetAllItems(bool highlighted);

        /// <summary>Sets the highlight of the items with the IDs; the others keep theirs.</summary>
        void SetHighlightOfItems(List<int> ids, bool highlighted);

        /// <summary>Highlights the items with the IDs and no other.</summary>
        void HighlightOnlyItems(List<int> ids);

        /// <summary>Removes the highlighted items.</summary>
        void DeleteAllHighlightedItems();
    }

    /// <summary>The outcome of the last operation that filled an object (a peak search).</summary>
    public interface ILastOperation
    {
        /// <summary>0 (<see cref="PeakFindError.None"/>) after success, else the error code.</summary>
        int LastError { get; set; }

        string LastErrorMessage { get; set; }
    }

    /// <summary>Outcome codes of a peak search (<see cref="ILastOperation.LastError"/>).</summary>
    public enum PeakFindError
    {
        None = 0,
        /// <summary>The data cannot be searched (not evenly sampled, not a chromatogram...).</summary>
        InvalidData = 1,
        /// <summary>Too few points for the integrator.</summary>
        TooFewPoints = 2,
        /// <summary>The parameters are out of their limits.</summary>
        InvalidParameters = 3,
        /// <summary>The integrator failed.</summary>
        IntegratorFailure = 4,
        /// <summary>The search ran and found no peak.</summary>
        NoPeaksFound = 5,
        /// <summary>The search was cancelled.</summary>
        Cancelled = 6,
    }

    /// <summary>A list of chromatogram peaks.</summary>
    public interface IChromPeakList : IPeakList
    {
        /// <summary>Sum of the peaks' areas.</summary>
        double AreaSum { get; }
    }

    /// <summary>A list of mass spectrum peaks.</summary>
    public interface IMsPeakList : IPeakList
    {
        new IMsPeakList Clone();
    }
}
