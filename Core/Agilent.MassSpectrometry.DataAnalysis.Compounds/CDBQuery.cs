/*
 * Declares the data shapes for compound-database searches and their results. A generic CDBQuery
 * collects field/comparison/value conditions in the order they are added. CDBCompoundsQuery and
 * CDBSpectraQuery carry typed criteria whose fields start at -1, NaN, null or a fixed enum default
 * until the caller sets them. The record classes and CDBLibraryInfo hold returned rows.
 * DisposableBase gives subclasses a Cleanup hook that Dispose runs at most once.
 */
using System;
using System.Collections.Generic;




namespace Agilent.MassSpectrometry.DataAnalysis.Compounds
{
    /// <summary>
    /// A query for a compound
    /// </summary>
    public class CDBQuery
    {
        /// <summary>
        /// Define the fields that are used by the generic query
        /// </summary>
        public enum CDBField
        {
            /// <summary>
            /// Values are implicit, so they count up from IncludeCompounds = 0 to Species = 36, and
            /// the aliases below add no new values.
            /// </summary>
            IncludeCompounds,
            IncludeSpectra,
            CompoundID,
            CompoundName,
            Description,
            Formula,
            Mass,
            RetentionTime,
            RadicalSearchMode,
            CASNumber,
            HMP_ID,
            KEGG_ID,
            LMP_ID,
            METLIN_ID,
            ChemSpider_ID,
            Agilent_ID,
            MolFile,
            IUPACName,
            CreationDateTime,
            LastEditDateTime,
            CompoundSpecID,
            SpectrumID,
            MzValues,
            AbundanceValues,
            SelectedMz,
            LowestMz,
            HighestMz,
            CollisionEnergy,
            Fragmentor,
            InstrumentType,
            IonPolarity,
            IonMode,
            MsLevel,
            ScanType,
            SpecCreationDateTime,
            SpecLastEditDateTime,
            Species,

            // The names other versions of the callers (the spectral search engine, the unified
            // library search) give the same fields.
            CpdId = CompoundID,
            SpecId = SpectrumID,
            PrecursorMass = SelectedMz,
            COMPOUND_ID = CompoundID,
            SPECTRUM_COMPOUND_ID = CompoundSpecID,
            SPECTRUM_ID = SpectrumID,
            CPD_NAME = CompoundName,
            FORMULA = Formula,
            MW = Mass,
            RT = RetentionTime,
            CAS_ID = CASNumber,
            MOL_FILE = MolFile,
            COMPOUND_NOTES = Description,
            SELECTED_MZ = SelectedMz,
            COLLISION_ENERGY = CollisionEnergy,
            FRAGMENTOR_VOLTAGE = Fragmentor,
            INSTRUMENT_TYPE = InstrumentType,
            ION_POLARITY = IonPolarity,
            IONIZATION_MODE = IonMode,
            SCAN_TYPE = ScanType,
        }

        /// <summary>
        /// Each base value is a distinct bit, so conditions can be combined with bitwise OR.
        /// </summary>
        [Flags]
        public enum CDBCompare
        {
            Equals = 1,
            Contains = 2,
            LessThan = 4,
            GreaterThan = 8,
            Not = 16,

            // The names other versions of the callers (the spectral search engine, the unified
            // library search) give the same comparisons.
            Equal = Equals,
            equal = Equals,
            NotEqual = Not,
            /// <summary>
            /// GreaterThan | Equals is 8 | 1 = 9, and less_or_equal is 4 | 1 = 5; NotEqual is only
            /// the Not bit, 16.
            /// </summary>
            greater_equal = GreaterThan | Equals,
            less_or_equal = LessThan | Equals,
        }

        /// <summary>
        /// Holds one condition of a generic query: which field, how it is compared, and the value
        /// to compare against.
        /// </summary>
        public class CDBQueryPart
        {
            public CDBQueryPart()
            {
            }



            public CDBField field;
            public CDBCompare condition;
            /// <summary>
            /// Typed as object, so nothing here checks that the value suits the field, and null is
            /// accepted.
            /// </summary>
            public object value;
        }

        /// <summary>
        /// Conditions are kept in the order AddCondition added them, and callers can also edit the
        /// list directly.
        /// </summary>
        public List<CDBQueryPart> m_queryParts = new List<CDBQueryPart>();

        /// <summary>
        /// Appends a new part without validation or de-duplication, so adding the same condition
        /// twice stores it twice.
        /// </summary>
        public void AddCondition(CDBField field, CDBCompare options, object value)
        {
            CDBQueryPart newPart = new CDBQueryPart();
            newPart.field = field;
            newPart.condition = options;
            newPart.value = value;
            m_queryParts.Add(newPart);
        }
    }

    public class CDBSpectraQuery
    {
        /// <summary>
        /// The IDs start at -1 and the numeric criteria start at NaN until the caller assigns them.
        /// </summary>
        public int CompoundID = -1;
        public int SpectrumID = -1;
        public double SelectedMz = Double.NaN;
        /// <summary>
        /// When searhcing the Library
        /// Set NAN to ignore this criterion
        /// </summary>
        public double CollisionEnergy = Double.NaN;
        public double Fragmentor = Double.NaN;
        public DeviceType InstrumentType;
        /// <summary>
        /// Starts as Negative rather than as an unset value, so a caller who never sets it still
        /// passes a polarity.
        /// </summary>
        public IonPolarity IonPolarity = IonPolarity.Negative;
        public IonizationMode IonMode;
        public int MSLevel;
        public MSScanType ScanType;
        public string CreationDateTime;
        public string LastEditDateTime;
        /// <summary>
        /// In percent
        /// </summary>
        public double ceTolerance = double.NaN;
        /// <summary>
        /// In delta M/Z or percent
        /// </summary>
        public double massTolerance = double.NaN;
        public MassUnits massUnits;
        /// <summary>
        /// Null until the caller assigns a dictionary.
        /// </summary>
        public Dictionary<string, string> dynamicColumns;
    }

    public class CDBSpectraRecord
    {
        public int CompoundId;
        public int SpectrumId;
        /// <summary>
        /// The m/z and abundance lists are held as strings, and this class does not parse them.
        /// </summary>
        public string MzValues;
        public string AbundanceValues;
        public double SelectedMz;
        public double LowestMz;
        public double HighestMz;
        public double CollisionEnergy;
        public double Fragmentor;
        public string InstrumentType;
        public string IonPolarity;
        public string IonMode;
        public int MSLevel;
        public string ScanType;
        public DateTime CreationDateTime;
        public DateTime LastEditDateTime;
        public string Species;
    }

    /// <summary>
    /// Subclasses put their release logic in Cleanup and get both Dispose and finalizer calls
    /// routed to it.
    /// </summary>
    [Serializable]
    public abstract class DisposableBase : IDisposable
    {
        /// <summary>
        /// Set only by Dispose, after Cleanup returns.
        /// </summary>
        private bool m_Disposed = false;

        protected bool Disposed
        {
            get { return m_Disposed; }
        }

        // this method will be called just once
        // regardless how many tines Dispose got 
        // called
        protected virtual void Cleanup()
        {
        }

        // finilizer will call Cleanup method
        ~DisposableBase()
        {
            // This path does not check m_Disposed; it runs only when Dispose never completed,
            // because a successful Dispose suppresses finalization.
            Cleanup();
        }

        public void Dispose()
        {
            // Locking the instance means two threads calling Dispose at once cannot both see
            // m_Disposed as false.
            lock (this)
            {
                if (!m_Disposed)
                {
                    Cleanup();
                    // The flag is set only after Cleanup returns, so if Cleanup throws, the flag
                    // stays false and finalization stays registered, and a later Dispose or the
                    // finalizer calls Cleanup again.
                    m_Disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }
    }

    /// <summary>
    /// The ID starts at -1 and the text fields start as empty strings rather than null.
    /// </summary>
    public class CDBLibraryInfo
    {
        public int LibraryID = -1;
        public string LibraryName = "";
        public string LibraryType = "";
        public string Description = "";
        public string LibrarySource = "";
        public string LibrarySourceVersion = "";
        public int LibraryVersionMajor;
        public int LibraryVersionMinor;
        public bool Master;
        public DateTime CreationDateTime;
        public DateTime LastEditDateTime;
    }

    public class CDBCompoundsRecord
    {
        public int CompoundId;
        public string CompoundName;
        public string Description;
        public string Formula;
        public double Mass;
        public double RetentionTime;
        /// <summary>
        /// Two separate flags, so a record can mark both, either or neither.
        /// </summary>
        public bool Anion;
        public bool Cation;
        public string CASNumber;
        public string HMP_ID;
        public string KEGG_ID;
        public string LMP_ID;
        public string METLIN_ID;
        public string ChemSpider_ID;
        public string Agilent_ID;
        public string MOLFile;
        public string IUPACName;
        public DateTime CreationDateTime;
        public DateTime LastEditDateTime;
        public DateTime RetentionTimeUpdatedDateTime;
    }

    


    /// <summary>
    /// Agilent_ID is an int here with -1 as its default, whereas CDBCompoundsRecord holds it as a
    /// string.
    /// </summary>
    public class CDBCompoundsQuery
    {
        public int CompoundID = -1;
        public string CompoundName;
        public string Description;
        public string Formula;
        public double Mass = Double.NaN;
        public double RetentionTime = Double.NaN;
        public string CASNumber;
        public string HMP_ID;
        public string KEGG_ID;
        public string LMP_ID;
        public string METLIN_ID;
        public string ChemSpider_ID;
        public string IUPACName;
        /// <summary>
        /// By default no radical filtering is asked for.
        /// </summary>
        public RadicalSearchMode radicalSearchMode = RadicalSearchMode.IncludeEverything;
        public int Agilent_ID = -1;
        public string CreationDateTime;
        public string LastEditDateTime;
        /// <summary>
        /// This defaults to 0, unlike the spectra query's massTolerance, which starts at NaN.
        /// </summary>
        public double massTolerance;
        public MassUnits massUnits;
        public bool calculateMassDeltas;
        public double retentionTimeTolerance;
        public bool calculateRTDeltas;
        /// <summary>
        /// Defaults to true, so compounds with no retention time stay in scope unless the caller
        /// clears this.
        /// </summary>
        public bool includeNullRTs = true;
        public Dictionary<string, string> dynamicColumns;
    }


}
