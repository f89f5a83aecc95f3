using System;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Reads one compound database file (.csv, .xml, .cdb, .owl, .mtl, .L) and answers searches
    /// with a data set holding a "SearchResults" table whose columns are named by ResultAttribute.
    /// </summary>
    public interface ICpdDbAccessor : IResultAttributeDefinitions, IDisposable, ICloneable
    {
        string DatabaseName { get; }
        string DatabaseVersion { get; }
        bool OpenDatabase(string fullPath);
        DataSet SearchByFormula(RadicalSearchMode dbFilter, string formulaToMatch);
        DataSet SearchByMass(RadicalSearchMode dbFilter, double massToMatch, double massTolerance);
        DataSet SearchByMassAndTime(RadicalSearchMode dbFilter, double massToMatch, double massTolerance,
            bool allowEntriesWithoutTimes, double retentionTimeToMatch, double retentionTimeTolerance);
        DataSet GetAllDBEntries();
        List<LibSpectrumInfo> SearchSpectrumByID(int Id);
    }

    /// <summary>
    /// The hit lists of a compound database search, one per searched mass.
    /// </summary>
    public interface ICpdDbSearchResults : ICoreList<ICpdDbSearchHitList>, IResult, IConvertibleValueContainer, ICloneable, IAdjustDelayTime, ICalculatorResults
    {
        void ClearHighlights();
        new ICpdDbSearchResults Clone();
        ICpdDbSearchHitList GetById(int id);
        bool SetAsHighlighted(int hitId);
        bool SetAsBest(int hitId);
    }

    /// <summary>
    /// The database compounds found for one searched mass.
    /// </summary>
    public interface ICpdDbSearchHitList : ICoreList<ICpdDbSearchHit>, IResultAttributes, IResultAttributeDefinitions, IConvertibleValueContainer, ICloneable, IAdjustDelayTime
    {
        string BestCompoundName { get; }
        string BestFormulaOfM { get; }
        string BestIonSpecies { get; }
        string BestFormulaOfMz { get; }
        int CommonHitCount { get; set; }
        string DatabaseName { get; set; }
        string DatabaseVersion { get; set; }
        int HitCount { get; set; }
        int ID { get; set; }
        double Mz { get; set; }
        int UniqueHitCount { get; set; }
        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
        IResultAttributeDefinitions ListAttributeDefinitions { get; }
        ICpdDbSearchHit BestHit { get; }
        new ICpdDbSearchHitList Clone();
        ICpdDbSearchHit GetById(int id);
        void SetAsBest(int cpdId);
        IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType);
    }

    /// <summary>
    /// One database compound matching a searched mass (or formula), with its scores.
    /// </summary>
    public interface ICpdDbSearchHit : ICoreList<IFormulaMsDetail>, IConvertibleValueContainer
    {
        int ID { get; set; }
        bool Best { get; set; }
        int CompoundId { get; set; }
        string CompoundName { get; set; }
        string CasId { get; set; }
        double ReferenceMass { get; set; }
        string FormulaOfM { get; set; }
        string HmpId { get; set; }
        string SwissProtId { get; set; }
        string IonSpecies { get; set; }
        string KeggId { get; set; }
        string LipidId { get; set; }
        int AgilentId { get; set; }
        string MetlinId { get; set; }
        string Notes { get; set; }
        double ReferenceRetentionTime { get; set; }
        string ReferenceRetentionTimeAvailable { get; set; }
        int NumSpectra { get; set; }
        string Structure { get; set; }
        double IsotopeAbundanceMatch { get; set; }
        double IsotopeSpacingMatch { get; set; }
        double MassMatch { get; set; }
        double MatchScore { get; set; }
        double Mass { get; set; }
        double MassDifference { get; }
        double RelativeMassDifference { get; }
        double RetentionTime { get; set; }
        double RetentionTimeDifference { get; }
        double RetentionTimeMatch { get; set; }
        string FormulaOfMz { get; }
        string Location { get; set; }
        string Sequence { get; set; }
        string SequenceName { get; set; }
        string SequenceType { get; set; }
        string Modifications { get; set; }
        string Links { get; set; }
        string DigestEnzyme { get; set; }
        string PredictedModifications { get; set; }
        bool Highlighted { get; set; }
        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
        IResultAttributeDefinitions ListAttributeDefinitions { get; }
        new ICpdDbSearchHit Clone();
        IFormulaMsDetail GetById(int id);
        IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType);
    }

    /// <summary>
    /// One isotope peak of a hit: the measured and the calculated m/z and height.
    /// </summary>
    public interface ICpdDbSearchMsDetail
    {
        double CalculatedHeight { get; set; }
        double CalculatedHeightPercent { get; }
        double CalculatedMz { get; set; }
        double Difference { get; }
        double Height { get; set; }
        double HeightPercent { get; }
        int ID { get; set; }
        double Mz { get; set; }
        double RelativeDifference { get; }
        IResultAttributeDefinitions ListAttributeDefinitions { get; }
        ICpdDbSearchMsDetail Clone();
        IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType);
    }

    /// <summary>The calculated (predicted) m/z and height of an isotope peak.</summary>
    public interface ICalculatedMs
    {
        double CalculatedMz { get; }
        double CalculatedHeight { get; }
    }

    /// <summary>The measured m/z of an isotope peak.</summary>
    public interface IFilteredCountsMsDetail
    {
        double Mz { get; }
    }

    /// <summary>
    /// One isotope peak of a formula (database or formula generation) hit.
    /// </summary>
    public interface IFormulaMsDetail : ICpdDbSearchMsDetail, IConvertibleValueContainer
    {
    }

    /// <summary>
    /// A spectrum of a database compound: its ids, precursor, collision energy, polarity, ion
    /// species and points. Values a database lacks keep their defaults.
    /// </summary>
    public class LibSpectrumInfo
    {
        public int CpdId;
        public int SpectrumId;
        public double PrecursorIon;
        public double CE;
        public IonPolarity SpecPolarity = IonPolarity.Unassigned;
        public string IonSpecies = string.Empty;
        public double[] XValues;
        public double[] YValues;
    }
}
