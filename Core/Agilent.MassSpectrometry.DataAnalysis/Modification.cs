using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class Modification : IModification
    {
        // <summary> Constructor </summary>
        public Modification()
        {
            strName = "";
            strLossFormula = "";
            strGainFormula = "";
            strSpecificity = "";
            dblDeltaMass = 0.0;
            dblDeltaAvgMass = 0.0;
            eType = 0;
            bNGlycoConsensus = false;
        }

        /// <summary>
        /// Unlike the other strings, the regular expression is stored without string.Copy, so a
        /// null value is accepted here.
        /// </summary>
        public Modification(string szName, string szLossFormula, string szGainFormula, string szSepcificity, double dDeltaMass, double dDeltaAvgMass, E_ITEMTYPE eType, bool bNGlycoConsensus, string consenusSequenceRegularExpression)
        {
            this.strName = string.Copy(szName);
            this.strLossFormula = string.Copy(szLossFormula);
            this.strGainFormula = string.Copy(szGainFormula);
            this.strSpecificity = szSepcificity == null ? null : string.Copy(szSepcificity);
            this.dblDeltaMass = dDeltaMass;
            this.dblDeltaAvgMass = dDeltaAvgMass;
            this.eType = eType;
            this.bNGlycoConsensus = bNGlycoConsensus;
            this.consenusSequenceRegularExpression = consenusSequenceRegularExpression;
        }

        /// <summary>
        /// Makes a copy of the current Modification object
        /// </summary>
        public Modification Clone()
        {
            // Clone reads each property under its own lock, so a concurrent writer can produce a
            // copy mixing old and new values.
            return new Modification(ModificationName,
                                    ModificationLossFormula,
                                    ModificationGainFormula,
                                    ModificationSpecificity,
                                    ModificationDeltaMass,
                                    ModificationDeltaAvgMass,
                                    ModificationType,
                                    ModificationNGlycoConsensus,
                                    ConsensusSequenceRegularExpression);
        }


        //fields
        private string strName;
        private string strLossFormula;
        private string strGainFormula;
        private string strSpecificity;
        private double dblDeltaMass;
        private double dblDeltaAvgMass;
        private E_ITEMTYPE eType;
        private bool bNGlycoConsensus;
        private string consenusSequenceRegularExpression;

        /// <summary>
        /// Migrate is not passed to the constructor, so Clone always leaves it false in the copy.
        /// </summary>
        public bool Migrate { get; internal set; }

        #region IModification Members

        public string ModificationName
        {
            get
            {
                lock (this)
                {
                    return strName;
                }
            }
            set
            {
                lock (this)
                {
                    strName = string.Copy(value);
                }
            }
        }

        public string ModificationLossFormula
        {
            get
            {
                lock (this)
                {
                    return strLossFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strLossFormula = string.Copy(value);
                }
            }
        }

        public string ModificationGainFormula
        {
            get
            {
                lock (this)
                {
                    return strGainFormula;
                }
            }
            set
            {
                lock (this)
                {
                    strGainFormula = string.Copy(value);
                }
            }
        }

        public string ModificationSpecificity
        {
            get
            {
                lock (this)
                {
                    return strSpecificity;
                }
            }
            set
            {
                lock (this)
                {
                    // Specificity skips string.Copy, so null is allowed here, while the other
                    // string setters throw on null.
                    strSpecificity = value;
                }
            }
        }

        public double ModificationDeltaMass
        {
            get
            {
                lock (this)
                {
                    return dblDeltaMass;
                }
            }
            set
            {
                lock (this)
                {
                    dblDeltaMass = value;
                }
            }
        }

        public double ModificationDeltaAvgMass
        {
            get
            {
                lock (this)
                {
                    return dblDeltaAvgMass;
                }
            }
            set
            {
                lock (this)
                {
                    dblDeltaAvgMass = value;
                }
            }
        }

        public E_ITEMTYPE ModificationType
        {
            get
            {
                lock (this)
                {
                    return eType;
                }
            }
            set
            {
                lock (this)
                {
                    eType = value;
                }
            }
        }

        public bool ModificationNGlycoConsensus
        {
            get
            {
                lock (this)
                {
                    return bNGlycoConsensus;
                }
            }
            // Only the default constructor sets this flag; it is not used by any comparison or by
            // Contains.
            set { lock (this) { bNGlycoConsensus = value; } }
        }

        public string ConsensusSequenceRegularExpression
        {
            get
            {
                lock (this)
                {
                    return consenusSequenceRegularExpression;
                }
            }
            // Null is accepted; the default constructor leaves this field null, not "".
            set { lock (this) { consenusSequenceRegularExpression = value; } }
        }
        #endregion;

    }  // public class Modification

    /// <summary>
    /// This is a non-generic list. Adding items through the IList interface can put objects that
    /// are not Modification into it, and the casts in the typed members would then throw
    /// InvalidCastException.
    /// </summary>
    public class ModificationCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// This is a deep copy: each item is cloned, so later edits to the copy's items do not
        /// affect this collection.
        /// </summary>
        public ModificationCollection Clone()
        {
            ModificationCollection colNewModifications = new ModificationCollection();
            foreach (Modification itemModification in this)
            {
                colNewModifications.Add(itemModification.Clone());
            }
            return colNewModifications;
        }

        #region Equals & GetHashCode
        public override bool Equals(object other)
        {
            // Two modification collections are considered equal if 
            // all items within the collection are equal

            if (other == null)
                return false;

            ModificationCollection otherCol = other as ModificationCollection;

            // A non-collection argument becomes null, and the typed overload then returns false.
            return Equals(otherCol);
        }

        public bool Equals(ModificationCollection other)
        {
            // Two modification collections are considered equal if 
            // all items within the collection are equal

            if (other == null)
                return false;

            // Compare the lengths, return false if not the same.
            if (this.List.Count != other.List.Count)
                return false;

            for (int index = 0; index < this.List.Count; index++)
            {
                // Modification does not override Equals, so this compares references. Two
                // collections are equal only when they hold the same instances in the same order,
                // and a cloned collection is not equal to its source.
                if (!((Modification)this.List[index]).Equals((Modification)other.List[index]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// This is identity-based even though Equals compares contents, so two equal collections
        /// can have different hash codes. Do not use this type as a dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion;

        /// <summary>
		/// Add an Modification to the collection.
		/// </summary>
		/// <param name="objSeqModification"></param>
		public void Add(Modification objSeqModification)
        {
            List.Add(objSeqModification);
        }

        /// <summary>
        /// An index out of range is ignored silently rather than throwing; RemoveAtIndex behaves
        /// identically.
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is an item at the supplied index.
            if (index > Count - 1 || index < 0)
            {
                // If no item exists at the supplied index, do nothing.
            }
            else
            {
                // If and item exists at the supplied index, remove it.
                List.RemoveAt(index);
            }
        }

        public void RemoveAtIndex(int index)
        {
            // Check to see if there is an item at the supplied index.
            if (index > Count - 1 || index < 0)
            {
                // If no item exists at the supplied index, do nothing.
            }
            else
            {
                // If and item exists at the supplied index, remove it.
                List.RemoveAt(index);
            }
        }

        /// <summary>
        /// Unlike Remove and Insert, this indexer does no range check, so a bad index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Modification this[int Index]
        {
            get { return (Modification)List[Index]; }
            set { List[Index] = value; }
        }

        /// <summary>
        /// Insert an Modification into the collection at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="objModification"></param>
        public void Insert(int index, Modification objModification)
        {
            // Check that the supplied index is in the collection or just past its end.
            if (index > Count || index < 0)
            {
                // If the index is out of range, do nothing.
            }
            else
            {
                // Insert before the item at the supplied index, or append at the end.
                List.Insert(index, objModification);
            }
        }

        /// <summary>
        /// Determines if the collection contains an Modification object.
        /// </summary>
        /// <param name="objSeqModification"></param>
        /// <returns></returns>
        public bool Contains(Modification objSeqModification)
        {
            bool isInCollection = false;

            // Iterate through the collection to find an object that matches.
            foreach (Modification mod in this)
            {
                // Matching is by name, specificity and both formulas with ordinal string equality;
                // masses and type are ignored. A null argument throws NullReferenceException.
                if (mod.ModificationName == objSeqModification.ModificationName &&
                    mod.ModificationSpecificity == objSeqModification.ModificationSpecificity &&
                    mod.ModificationGainFormula == objSeqModification.ModificationGainFormula &&
                    mod.ModificationLossFormula == objSeqModification.ModificationLossFormula
                    )
                {
                    isInCollection = true;
                    break;
                }
            }

            return isInCollection;
        }
        public int IndexOf(Modification objSeqModification)
        {
            // IndexOf and Remove(Modification) use reference equality, so they can fail to find an
            // item that Contains reports as present.
            return this.List.IndexOf(objSeqModification);
        }

        public void Remove(Modification objModification)
        {
            this.List.Remove(objModification);
        }

    }   // public class ModificationCollection

    public class ModificationProfile : IModificationProfile
    {
        #region Public methods and constructors

        /// <summary> 
        /// Default Constructor
        /// </summary>
        public ModificationProfile()
        {
            m_id = Guid.Empty;
            m_name = string.Empty;
            m_modificationNames = new string[0];
            m_type = 0;
        }

        /// <summary> 
        /// Constructor
        /// </summary>
        /// <param name="id">
        /// Modification profile id
        /// </param>
        /// <param name="name">
        /// Modification profile name
        /// </param>
        /// <param name="modificationNames">
        /// Array of modification names.
        /// </param>
        public ModificationProfile(Guid id, string name, string[] modificationNames, E_ITEMTYPE type)
        {
            m_id = id;
            m_name = name;
            // The array is stored by reference, so the caller and this profile share it, and
            // changes to its elements are visible to both.
            m_modificationNames = modificationNames;
            m_type = type;
        }

        /// <summary>
        /// Clones the modification Profile
        /// </summary>
        public ModificationProfile Clone()
        {
            // Clone passes the same names array, so the copy and the original share it; replacing
            // the property later separates them.
            return new ModificationProfile(ModificationProfileID, ModificationProfileName, ModificationNames, ModificationProfileType);
        }

        #endregion Public methods and constructors

        #region Public properties

        /// <summary>
        /// Gets and sets the modification profile id.
        /// </summary>
        public Guid ModificationProfileID
        {
            get
            {
                lock (this)
                {
                    return m_id;
                }
            }

            set
            {
                lock (this)
                {
                    m_id = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the modification profile name.
        /// </summary>
        public string ModificationProfileName
        {
            get
            {
                lock (this)
                {
                    return m_name;
                }
            }

            set
            {
                lock (this)
                {
                    m_name = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the array of modification names.
        /// </summary>
        public string[] ModificationNames
        {
            get
            {
                lock (this)
                {
                    // The caller receives the internal array; the lock only protects the
                    // reference, not later edits to the array's elements.
                    return m_modificationNames;
                }
            }

            set
            {
                lock (this)
                {
                    m_modificationNames = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the modification profile type.
        /// </summary>
        public E_ITEMTYPE ModificationProfileType
        {
            get
            {
                lock (this)
                {
                    return m_type;
                }
            }
            set
            {
                lock (this)
                {
                    m_type = value;
                }
            }
        }

        #endregion Public properties

        #region Private members

        private Guid m_id;
        private string m_name;
        private string[] m_modificationNames;
        private E_ITEMTYPE m_type;

        #endregion Private members
    }

    public class ModificationCategory : IModificationCategory
    {
        #region Public methods and constructors

        /// <summary> 
        /// Default Constructor
        /// </summary>
        public ModificationCategory()
        {
            // Display order keeps its implicit default of zero here.
            m_name = string.Empty;
            m_modificationNames = new string[0];
        }

        /// <summary> 
        /// Constructor
        /// </summary>
        /// <param name="name">
        /// Modification category name
        /// </param>
        /// <param name="modificationNames">
        /// Array of modification names.
        /// </param>
        public ModificationCategory(string name, int displayOrder, string[] modificationNames)
        {
            m_name = name;
            m_displayOrder = displayOrder;
            m_modificationNames = modificationNames;
        }

        /// <summary>
        /// Clones the modification category
        /// </summary>
        public ModificationCategory Clone()
        {
            // Shallow clone: the modification names array is shared with the original, as in
            // ModificationProfile.Clone.
            return new ModificationCategory(ModificationCategoryName, DisplayOrder, ModificationNames);
        }

        #endregion Public methods and constructors

        #region Public properties

        /// <summary>
        /// Gets and sets the modification category name.
        /// </summary>
        public string ModificationCategoryName
        {
            get
            {
                lock (this)
                {
                    return m_name;
                }
            }

            set
            {
                lock (this)
                {
                    m_name = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the modification category display order.
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                lock (this)
                {
                    return m_displayOrder;
                }
            }

            set
            {
                lock (this)
                {
                    m_displayOrder = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the array of modification names.
        /// </summary>
        public string[] ModificationNames
        {
            get
            {
                lock (this)
                {
                    return m_modificationNames;
                }
            }

            set
            {
                lock (this)
                {
                    m_modificationNames = value;
                }
            }
        }

        #endregion Public properties

        #region Private members

        private string m_name;
        private int m_displayOrder;
        private string[] m_modificationNames;

        #endregion Private members
    }
}
