/*
 * Holds the hits of a spectral library search as a nested-table collection and tracks which hit is
 * marked best and which is highlighted. Each hit added gets a new ID, and SetAsBest, SuggestBest
 * and SetHighlightedHit all select hits by that ID. SuggestBest picks the hit with the highest
 * match factor and passes its ID to SetAsBest, which first clears every best flag. The search type
 * and search method are carried into copies and into serialized data, which is read back according
 * to a stored version number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis.Core;
using Agilent.MassSpectrometry.DataAnalysis.Shared;
using Agilent.MassSpectrometry.DataAnalysis.MultiLibrarySearch;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region SpectralLibrarySearchResult
    /// <summary>
    /// Collection implementation of the ISpectralLibrarySearchResult interface.
    /// </summary>
    [Serializable]
    public class SpectralLibrarySearchResult : BaseNestedTable<ISpectralLibrarySearchHit, SpectralLibrarySearchHit>,
                                               ISpectralLibrarySearchResult, System.ICloneable, IResult, ISerializable
    {
        #region Public members

        /// <summary>
        /// Name of the DataSet table for the hits.
        /// </summary>
        public static string SpectralLibrarySearchTableName = "SpectralLibrarySearchResult";

        #endregion

        #region ISpectralLibrarySearchResult interface

        /// <summary>
        /// The collection itself supplies the item attribute definitions, so no separate
        /// definitions object exists.
        /// </summary>
        IResultAttributeDefinitions ISpectralLibrarySearchResult.ItemAttributeDefinitions
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the first hit flagged Best in collection order, or null when none is flagged,
        /// including on an empty collection.
        /// </summary>
        ISpectralLibrarySearchHit ISpectralLibrarySearchResult.GetBest()
        {
            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.Best)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// The table in the returned DataSet is named from the public static
        /// SpectralLibrarySearchTableName, so reassigning that field renames the table for every
        /// later call.
        /// </summary>
        DataSet ISpectralLibrarySearchResult.GetDataSet()
        {
            return CoreUtilities.CreateDataSet(SpectralLibrarySearchTableName, this);
        }

        IList<ISpectralLibrarySearchHit> ISpectralLibrarySearchResult.Hits
        {
            get
            {
                return this;
            }
        }

        void ISpectralLibrarySearchResult.ClearBestFlags()
        {
            foreach (ISpectralLibrarySearchHit item in this)
            {
                item.Best = false;
            }
        }

        /// <summary>
        /// Clearing first leaves at most one hit from this call marked best; if no hit has the
        /// given ID, no hit ends up best.
        /// </summary>
        void ISpectralLibrarySearchResult.SetAsBest(long libraryHitID)
        {
            ((ISpectralLibrarySearchResult)this).ClearBestFlags();

            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.ID != libraryHitID)
                    continue;
                else
                {
                    item.Best = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Starting at -1 means any hit with a match factor above -1 can win; the strict comparison
        /// keeps the earliest of tied hits, so factors 80, 95, 95 choose the second hit.
        /// </summary>
        ISpectralLibrarySearchHit ISpectralLibrarySearchResult.SuggestBest()
        {
            double maxMZ = -1;
            ISpectralLibrarySearchHit retHit = null;

            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.MatchFactor > maxMZ)
                {
                    maxMZ = item.MatchFactor;
                    retHit = item;
                }
            }
            // On an empty collection nothing is marked and the existing best flags stay untouched.
            if (retHit != null)
                ((ISpectralLibrarySearchResult)this).SetAsBest(retHit.ID);
            return retHit;
        }

        #region SetHighlightedHit

        /// <summary>
        /// One pass clears every highlighted flag it meets and sets the flag on the hit whose ID
        /// matches.
        /// </summary>
        void ISpectralLibrarySearchResult.SetHighlightedHit(long libraryHitID)
        {
            bool isFlagCleared = false;
            bool isFlagSet = false;

            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.Highlighted)
                { // Clear 
                    item.Highlighted = false;
                    isFlagCleared = true;
                }
                if (libraryHitID == item.ID)
                { // Set
                    item.Highlighted = true;
                    isFlagSet = true;
                }

                // The loop stops only once it has both cleared a flag and set one; with IDs 1, 2,
                // 3, hit 3 highlighted and target 1, hit 1 is set on the first step and the loop
                // ends after clearing hit 3. If nothing was highlighted before, the whole
                // collection is walked.
                if (isFlagCleared)
                {
                    if (isFlagSet)
                        break;
                }
            }
        }

        #endregion

        #region GetHighlightedHit
        /// <summary>
        /// Returns the first highlighted hit in collection order, or null if there is none.
        /// </summary>
        ISpectralLibrarySearchHit ISpectralLibrarySearchResult.GetHighlightedHit()
        {
            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.Highlighted)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        LibrarySearchType ISpectralLibrarySearchResult.LibrarySearchType
        {
            get { return m_libSearchType; }
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Create a deep bitwise copy of this instance.
        /// </summary>
        /// <returns>A new instance of this type with all contained objects duplicated.</returns>
        object ICloneable.Clone()
        {
            // The copy is made through VMakeClone, so a subclass that overrides it controls what
            // Clone returns.
            return VMakeClone();
        }

        #endregion

        #region BaseCollection members Overrides

        /// <summary>
        /// Method to create a bitwise copy of the instance.
        /// </summary>
        /// <returns>A new SpectralLibrarySearchResult object.</returns>
        protected override object VMakeClone()
        {
            return new SpectralLibrarySearchResult(this);
        }

        #endregion BaseCollection members Overrides

        #region Public Constructor Method

        /// <summary>
        /// Constructor.
        /// </summary>
        public SpectralLibrarySearchResult()
        {
            m_libSearchType = LibrarySearchType.Undefined;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">A SpectralLibrarySearchResult instance to copy.</param>
        public SpectralLibrarySearchResult(SpectralLibrarySearchResult source)
            : base(source)
        {
            // Copies the search type and search method as well as the items the base constructor
            // takes from the source.
            m_libSearchType = source.m_libSearchType;
            m_searchMethod = source.m_searchMethod;
        }

        /// <summary>
        /// Only the search method is set here; the search type keeps its field default of
        /// Undefined.
        /// </summary>
        public SpectralLibrarySearchResult(IPSetLibrarySearchBase pset)
        {
            m_searchMethod = SearchMethod.SearchInDatabase;
        }

        #endregion	// Public Constructor Method

        #region Column Specifications

        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = new AttributeDefinitions("SpectralLibrarySearchResult");

            // Declares a single attribute, the foreign key ID, stored as a long integer.
            toInitialize.Add(ResultAttribute.FKID, typeof(long), DataValueType.IntValue, false, true);
        }

        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = new UnitDictionary();

            // Double-valued attributes are assigned the mass unit.
            toInitialize.Add(DataValueType.DoubleValue, DataUnit.MassUnit);
        }

        #endregion	// Column Specifications

        #region Implementation

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);

            // The class-name prefix keeps these keys apart from those the base class writes into
            // the same SerializationInfo.
            string baseName = "SpectralLibrarySearchResult+";
            info.AddValue(baseName + "m_version", m_version);
            info.AddValue(baseName + "m_libSearchType", m_libSearchType);
            info.AddValue(baseName + "m_searchMethod", m_searchMethod);
        }

        protected SpectralLibrarySearchResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                string baseName = "SpectralLibrarySearchResult+";

                // Version 0 data holds no search-type or search-method entries, so only version 1
                // reads them; the search method then keeps its field default of SearchInDatabase.
                int version = info.GetInt32(baseName + "m_version");
                if (version == 0)
                {
                    m_libSearchType = LibrarySearchType.Undefined;
                }
                else if (version == 1)
                {
                    m_libSearchType = (LibrarySearchType)info.GetValue(baseName + "m_libSearchType", typeof(LibrarySearchType));
                    m_searchMethod = (SearchMethod)info.GetValue(baseName + "m_searchMethod", typeof(SearchMethod));
                }
                else if (version > 1)
                {
                    throw new SerializationException("Unrecognized m_version for SpectralLibrarySearchResult deserialization: "
                        + version.ToString());
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Each hit added gets the next ID, so with LastID at 5 the new hit gets 6; once LastID
        /// reaches long.MaxValue it resets to 0 and the next hit gets 1.
        /// </summary>
        protected override bool VAddingItem(ISpectralLibrarySearchHit item)
        {
            if (LastID == long.MaxValue)
                LastID = 0;

            item.ID = ++LastID;

            // Returning true accepts every hit.
            return true;
        }

        /// <summary>Shifts the retention times of every hit.</summary>
        void IAdjustDelayTime.AdjustDelayTime(double oldDelay, double newDelay)
        {
            foreach (ISpectralLibrarySearchHit item in this)
            {
                // Hits that do not implement IAdjustDelayTime are skipped and keep their retention
                // times.
                IAdjustDelayTime hit = item as IAdjustDelayTime;
                if (hit != null)
                {
                    hit.AdjustDelayTime(oldDelay, newDelay);
                }
            }
        }

        void IResult.SynchronizeCompoundResultAttributes(ICompound iCpd)
        {
        }

        void IResult.ClearCompoundResultAttributes(ICompound cpd)
        {
        }

        // Per IResult.ContainResult, determine whether there is Best = true in result table
        bool IResult.ContainIDResult()
        {
            // Reports whether any hit is flagged best; an empty collection gives false.
            foreach (ISpectralLibrarySearchHit item in this)
            {
                if (item.Best)
                    return true;
            }

            return false;
        }

        // the current method used in search result table
        private LibrarySearchType m_libSearchType = LibrarySearchType.Undefined;

        // the current searchMethod in search. Can be either searchInDatabase or searchInMemory
        private SearchMethod m_searchMethod = SearchMethod.SearchInDatabase;

        /// <summary>
        /// This number is written by VGetObjectData and checked by the deserialization constructor,
        /// so a new serialized field needs a new version and a matching branch there.
        /// </summary>
        private readonly int m_version = 1;

        #endregion Implementation
    }

    #endregion // SpectralLibrarySearchResult
}
