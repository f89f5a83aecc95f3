using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.ProteinTools.DataDictionary_Sequence
{
	#region SequenceModification
	#region Sequence Modification Class

	/// <summary>
	/// Sequence Modification 
	/// </summary>
	[Serializable()]
	public class SequenceModification : ISerializable
	{
		private string strModificationName;				/// <summary>
		/// Sequence Modification Name
		/// </summary>
		private string strModificationPosition;			/// <summary>
		/// Sequence Modification Positions
		/// </summary>
        private bool isVarModification;							/// <summary>
        /// True if a variable modification (bug#100068)
        /// </summary>

        private readonly int m_version = 1;


		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public SequenceModification()
		{
			strModificationName = "";
			strModificationPosition = "";
            isVarModification = false;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="szName">Modification name</param>
		/// <param name="szPostion">Modification position</param>
		public SequenceModification ( string szName, string szPostion )
		{
			strModificationName = szName;
			strModificationPosition = szPostion;
            isVarModification = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="szName">Modification name</param>
        /// <param name="szPostion">Modification position</param>
        /// <param name="isVarMod">is it variable modification</param>
        public SequenceModification(string szName, string szPostion, bool isVarMod)
        {
            strModificationName = szName;
            strModificationPosition = szPostion;
            isVarModification = isVarMod;
        }
		#endregion

		#region Clone

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Cloned object</returns>
		public SequenceModification Clone()
		{
			return new SequenceModification( this.ModificationName, this.ModificationPosition, IsVariableModification );
		}
		#endregion
		#region API to Get and Set Serializable

		/// <summary>
		/// Override for ISerializable interface
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming context</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // The key prefix is a fixed literal, so renaming the class leaves stored streams
            // readable; changing the literal or any key name makes old data unreadable.
            String classname = "SequenceModification+";
            // Version 1 adds the variable-modification flag to what version 0 wrote; bump this
            // only together with a matching branch in the deserialization constructor.
            info.AddValue(classname + "m_version", m_version);

            info.AddValue(classname + "strModificationName", strModificationName, typeof(string));
            info.AddValue(classname + "strModificationPosition", strModificationPosition, typeof(string));

            info.AddValue(classname + "isVarModification", isVarModification);
		}

		/// <summary>
		/// Serialization constructor.  Will recreate SequenceModifications if proper properties are passed in the
		/// SerializationInfo struct.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The context info.</param>
		protected SequenceModification(SerializationInfo info, StreamingContext context)
		{
			try
			{
                String classname = "SequenceModification+";
                // This local hides the readonly field of the same name, so the check below reads
                // the stream's version, not this build's.
                int m_version = info.GetInt32(classname + "m_version");
                // Streams written by a newer layout are refused outright instead of being read
                // partially.
                if (m_version > 1) // bug#100068
                {
                    throw new SerializationException("Unrecognized m_version for SequenceModification deserialization: " + m_version.ToString());
                }

                // Version 0 streams carry no variable flag, so the field keeps its default of
                // false.
                if( m_version == 0)
                {
                    strModificationName = (string)info.GetValue(classname + "strModificationName", typeof(string));
                    strModificationPosition = (string)info.GetValue(classname + "strModificationPosition", typeof(string));

                }
                if (m_version == 1)
                {
                    strModificationName = (string)info.GetValue(classname + "strModificationName", typeof(string));
                    strModificationPosition = (string)info.GetValue(classname + "strModificationPosition", typeof(string));
                    // GetBoolean throws if the key is absent, so a version 1 stream must always
                    // carry this entry.
                    isVarModification = info.GetBoolean(classname + "isVarModification");
                }
			}
			catch 
			{
				throw;
			}
		}
		
		#endregion
		#region Equal

		/// <summary>
		/// Determines whether two Objects are equal
		/// </summary>
		/// <param name="another">Other Object</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public override bool Equals(object another)
		{						
			if (another == null)
			{
				return false;
			}

			// The exact type check means an instance of a derived class never equals a base
			// instance through this overload.
			if (this.GetType() != another.GetType())
			{
				return false;
			}

			SequenceModification loc = another as SequenceModification;

			return this.Equals( loc );
		}

		/// <summary>
		/// Overrides the equals operator
		/// </summary>
		/// <param name="another">Other Class</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public bool Equals(SequenceModification another)
		{
			if ((object)another == null)
			{
				return false;
			}				

			// The variable-modification flag is not compared, so two entries differing only in
			// that flag are equal here, while Contains in the collection treats them as different.
			return ( this.strModificationName == another.strModificationName && 
					 this.strModificationPosition == another.strModificationPosition );
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		/// <param name="loc1">Location 1</param>
		/// <param name="loc2">Location 2</param>
		/// <returns>true if the specified System.Object is equal to the current System.Object, otherwise, false.</returns>
		public static bool operator==(SequenceModification loc1, SequenceModification loc2)
		{
			// Two null references compare as equal; a null and a non-null reference compare as
			// not equal.
			if ( (object)loc1 == null ) 
			{
				return (object)loc2 == null;
			}
			if ( (object)loc2 == null ) 
			{
				return false;
			}

			return loc1.Equals(loc2);
		}

		/// <summary>
		/// Determines whether the specified System.Object is not equal to the current System.Object.
		/// </summary>
		/// <param name="loc1">Location 1</param>
		/// <param name="loc2">Location 2</param>
		/// <returns>true if the specified System.Object is not equal to the current System.Object, otherwise, false.</returns>
		public static bool operator!=(SequenceModification loc1, SequenceModification loc2)
		{
			// Because != negates ==, it returns false for two nulls.
			return !(loc1 == loc2);
		}			
		#endregion

		#region GetHashCode

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>A hash code for the current System.Object</returns>
		public override int GetHashCode()
		{
			// Throws NullReferenceException if either string is null, which the two-argument
			// constructors allow. Name "A" at "1" and name "1" at "A" give the same sum and so
			// collide.
			return this.strModificationName.GetHashCode() +
				this.strModificationPosition.GetHashCode();
		}
		#endregion

		#region Sequence Mofication Properties

		/// <summary>
		/// Property: Name of the Modification
		/// </summary>
		public string ModificationName
		{
			get
			{
				return this.strModificationName;
			}
			set
			{
				// String.Copy throws on null, so these setters reject null even though the
				// constructors accept it.
				this.strModificationName = String.Copy( value );
			}
		}

		/// <summary>
		/// Property: Modification position
		/// </summary>
		public string ModificationPosition
		{
			get
			{
				return this.strModificationPosition;
			}
			set
			{
				this.strModificationPosition = String.Copy( value );
			}
		}

        /// <summary>
        /// Property: IsVariableModification (bug#100068)
        /// </summary>
        public bool IsVariableModification
        {
            get
            {
                return this.isVarModification;
            }
            set
            {
                this.isVarModification = value;
            }
        }

		#endregion
	}

	#endregion

	#region Modification Collection

	/// <summary>
	/// Modification Collections
	/// </summary>
	[Serializable()]
	public class SequenceModificationCollection : System.Collections.CollectionBase
	{
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Clone

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Cloned object</returns>
		public SequenceModificationCollection Clone()
		{
			// Each element is cloned, so changing the copy never alters entries in the source
			// collection.
			SequenceModificationCollection loc = new SequenceModificationCollection();
			foreach( SequenceModification tmp in this )
			{
				loc.Add( tmp.Clone() );
			}

			return loc;
		}
		#endregion

		#region Equal

		/// <summary>
		/// Determines whether two Objects are equal
		/// </summary>
		/// <param name="other">Other Object</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public override bool Equals(object other)
		{						
			if (other == null)
			{
				return false;
			}

			// A non-collection argument becomes null here and the typed overload then returns
			// false.
			SequenceModificationCollection objCollection = other as SequenceModificationCollection;
			return this.Equals(objCollection);
		}

		/// <summary>
		/// Overrides the equals operator
		/// </summary>
		/// <param name="other">Other Class</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public bool Equals(SequenceModificationCollection other)
		{
			// Order matters: the same modifications in a different order are not equal.
			if (other == null)
			{
				return false;
			}
			if( this.List.Count != other.List.Count )
			{
				return false;
			}
			for( int nIndex = 0; nIndex < this.List.Count; nIndex++ )
			{
				// Uses SequenceModification equality, which ignores the variable flag.
				if( !( (SequenceModification) this.List[nIndex]).Equals((SequenceModification) other.List[nIndex]) ) 
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Get Hash code
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			// Returns the reference hash while Equals compares contents, so equal collections can
			// hash differently; do not use them as dictionary keys.
			return base.GetHashCode ();
		}
		#endregion

		#region Basic interface access
		/// <summary>
		/// Adds a SequenceModification to the collection
		/// </summary>
		/// <param name="objSeqModification">SeqModification that needs to be added</param>
		public void Add( SequenceModification objSeqModification )
		{
			this.List.Add( objSeqModification );
		}

		/// <summary>
		/// remove
		/// </summary>
		/// <param name="index">index</param>
		public void Remove(int index)
		{
			// Out of range indexes are silently ignored instead of throwing.
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}

		#endregion

        #region Indexers
        public SequenceModification this[int Index]
        {
            get //Getting a value
            {
                return (SequenceModification)List[Index];
            }

            set
            {
                List[Index] = value;
            }
        }
        #endregion
		/// <summary>
		/// to remove specific sequence
		/// </summary>
		/// <param name="index">index</param>
		public void RemoveAtIndex(int index)
		{
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		/// <summary>
		/// Insert the specified Modification object in the specified pos
		/// </summary>
		/// <param name="index">index where object to be inserted</param>
		/// <param name="objSequenceModification">Sequence Modification object</param>
         public void Insert(int index, SequenceModification objSequenceModification)
        {
            // Index equal to Count appends at the end.
            if (index > Count || index < 0)
            {
                return;     // BUG #89243 -  Out of range index causes exception, so we ignore it.
            }

            List.Insert(index, objSequenceModification);
        }

        /// <summary>
        /// Determine whether the input sequence modification is already in the collection
        /// </summary>
        /// <param name="objSeqModification">Sequence modification</param>
        /// <returns>True if in the collection already</returns>
        public bool Contains(SequenceModification objSeqModification)
        {
            bool bRet = false;
            foreach (SequenceModification sm in this)
            {
                // Unlike Equals, this match also requires the same variable flag. Throws if the
                // argument is null.
                if (sm.ModificationName == objSeqModification.ModificationName && sm.ModificationPosition == objSeqModification.ModificationPosition
                    && sm.IsVariableModification == objSeqModification.IsVariableModification)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }
		/// <summary>
		/// Detmrmne the index of an specific Sequence modification
		/// </summary>
		/// <param name="objSeqModification">Sequence Modification</param>
		/// <returns>index of modification object</returns>
		public int IndexOf(SequenceModification objSeqModification)
		{
			// IndexOf and Remove go through the list's Equals, which ignores the variable flag, so
			// they can find an entry that Contains reports as absent.
			return List.IndexOf( objSeqModification );
		}

		/// <summary>
		/// To remove the modification object
		/// </summary>
		/// <param name="objSequenceModification">Sequence Modification object</param>
		public void Remove(SequenceModification objSequenceModification)
		{
			List.Remove(objSequenceModification);
		}
	}

	#endregion
	#endregion
	#region SequenceLinks
	#region Sequence Location Class

	/// <summary>
	/// Sequence Location 
	/// </summary>
	[Serializable()]
	public class SequenceLinks : ISerializable
	{
        /// <summary>
        /// Version 0 is the only layout; the reader below rejects any other value.
        /// </summary>
        private readonly int m_version = 0;

		private string strLinkName;				/// <summary>
		/// Sequence Location Name
		/// </summary>
		private string strLinkStartPos;			/// <summary>
		/// Sequence Locations Start Positions
		private string strLinkEndPos;			/// <summary>
		/// Sequence Locations End Positions

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public SequenceLinks()
		{
			strLinkName = "";
			strLinkStartPos = "";
			strLinkEndPos = "";
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="szName">Location name</param>
		/// <param name="szStartPos">Location start position</param>
		/// <param name="szEndPos">Location end position</param>
		public SequenceLinks ( string szName, string szStartPos, string szEndPos )
		{
			strLinkName = szName;
			strLinkStartPos = szStartPos;
			strLinkEndPos = szEndPos;
		}

		#endregion

		#region Clone

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Cloned object</returns>
		public SequenceLinks Clone()
		{
			return new SequenceLinks( this.LinkName, this.LinkStartPosition, this.LinkEndPosition );
		}
		#endregion
		#region API to Get and Set Serializable

		/// <summary>
		/// Override for ISerializable interface
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming context</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // Keys carry a fixed literal prefix; changing it breaks reading stored data.
            String classname = "SequenceLinks+";
            info.AddValue(classname + "m_version", m_version);

			info.AddValue(classname + "strLinkName", strLinkName, typeof(string));
			info.AddValue(classname + "strLinkStartPos", strLinkStartPos, typeof(string));
			info.AddValue(classname + "strLinkEndPos", strLinkEndPos, typeof(string));

		}

		/// <summary>
		/// Serialization constructor.  Will recreate SequenceLocations if proper properties are passed in the
		/// SerializationInfo struct.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The context info.</param>
		protected SequenceLinks(SerializationInfo info, StreamingContext context)
		{
			try
			{
                String classname = "SequenceLinks+";
                int m_version = info.GetInt32(classname + "m_version");
                // Any version other than 0 is refused, so a future layout needs this check relaxed
                // and a new branch added.
                if (m_version != 0)
                {
                    throw new SerializationException("Unrecognized m_version for SequenceLinks deserialization: " + m_version.ToString());
                }

                if (m_version == 0)
                {
                    strLinkName = (string)info.GetValue(classname + "strLinkName", typeof(string));
                    strLinkStartPos = (string)info.GetValue(classname + "strLinkStartPos", typeof(string));
                    strLinkEndPos = (string)info.GetValue(classname + "strLinkEndPos", typeof(string));
                }
			}
			catch 
			{
				throw;
			}
		}
		
		#endregion
		#region Equal

		/// <summary>
		/// Determines whether two Objects are equal
		/// </summary>
		/// <param name="another">Other Object</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public override bool Equals(object another)
		{						
			if (another == null)
			{
				return false;
			}

			// Exact type match is required, as in SequenceModification.
			if (this.GetType() != another.GetType())
			{
				return false;
			}

			SequenceLinks loc = another as SequenceLinks;

			return this.Equals( loc );
		}

		/// <summary>
		/// Overrides the equals operator
		/// </summary>
		/// <param name="another">Other Class</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public bool Equals(SequenceLinks another)
		{
			if ((object)another == null)
			{
				return false;
			}				

			return ( this.strLinkName == another.strLinkName && 
                     this.strLinkStartPos == another.strLinkStartPos &&
                     this.strLinkEndPos == another.strLinkEndPos );
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		/// <param name="loc1">Location 1</param>
		/// <param name="loc2">Location 2</param>
		/// <returns>true if the specified System.Object is equal to the current System.Object, otherwise, false.</returns>
		public static bool operator==(SequenceLinks loc1, SequenceLinks loc2)
		{
			// Two nulls compare as equal here, like SequenceModification.
			if ( (object)loc1 == null ) 
			{
				return (object)loc2 == null;
			}
			if ( (object)loc2 == null ) 
			{
				return false;
			}

			return loc1.Equals(loc2);
		}

		/// <summary>
		/// Determines whether the specified System.Object is not equal to the current System.Object.
		/// </summary>
		/// <param name="loc1">Location 1</param>
		/// <param name="loc2">Location 2</param>
		/// <returns>true if the specified System.Object is not equal to the current System.Object, otherwise, false.</returns>
		public static bool operator!=(SequenceLinks loc1, SequenceLinks loc2)
		{
			return !(loc1 == loc2);
		}			
		#endregion

		#region GetHashCode

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>A hash code for the current System.Object</returns>
		public override int GetHashCode()
		{
			// Throws if any of the three strings is null. A sum of hashes means swapped start and
			// end positions give the same hash.
			return this.strLinkName.GetHashCode() +
				this.strLinkStartPos.GetHashCode() +
				this.strLinkEndPos.GetHashCode();
		}
		#endregion

		#region Sequence Location Properties

		/// <summary>
		/// Property: Name of the Location
		/// </summary>
		public string LinkName
		{
			get
			{
				return this.strLinkName;
			}
			set
			{
				// String.Copy throws on null, so null can only enter through the constructor.
				this.strLinkName = String.Copy( value );
			}
		}

		/// <summary>
		/// Property: Location start position
		/// </summary>
		public string LinkStartPosition
		{
			get
			{
				return this.strLinkStartPos;
			}
			set
			{
				this.strLinkStartPos = String.Copy( value );
			}
		}

		/// <summary>
		/// Property: Location end position
		/// </summary>
		public string LinkEndPosition
		{
			get
			{
				return this.strLinkEndPos;
			}
			set
			{
				this.strLinkEndPos = String.Copy( value );
			}
		}

		#endregion
	}

	#endregion

	#region Location Collection

	/// <summary>
	/// Location Collections
	/// </summary>
	[Serializable()]
	public class SequenceLinkCollection : System.Collections.CollectionBase
	{
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Clone

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Cloned object</returns>
		public SequenceLinkCollection Clone()
		{
			// Deep copy: each link is cloned.
			SequenceLinkCollection loc = new SequenceLinkCollection();
			foreach( SequenceLinks tmp in this )
			{
				loc.Add( tmp.Clone() );
			}

			return loc;
		}
		#endregion
		#region Equal

		/// <summary>
		/// Determines whether two Objects are equal
		/// </summary>
		/// <param name="other">Other Object</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public override bool Equals(object other)
		{						
			if (other == null)
			{
				return false;
			}

			SequenceLinkCollection objCollection = other as SequenceLinkCollection;
			return this.Equals(objCollection);
		}

		/// <summary>
		/// Overrides the equals operator
		/// </summary>
		/// <param name="other">Other Class</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public bool Equals(SequenceLinkCollection other)
		{
			if (other == null)
			{
				return false;
			}
			if( this.List.Count != other.List.Count )
			{
				return false;
			}
			for( int nIndex = 0; nIndex < this.List.Count; nIndex++ )
			{
				// Comparison is by position, so order counts.
				if( !( (SequenceLinks) this.List[nIndex]).Equals((SequenceLinks) other.List[nIndex]) ) 
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Get Hash code
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			// Reference hash with a content-based Equals; equal collections may hash differently.
			return base.GetHashCode ();
		}
		#endregion

		#region Basic interface access
		/// <summary>
		/// Adds a SequenceLinks to the collection
		/// </summary>
		/// <param name="objSeqLink">SequenceLinks that needs to be added</param>
		public void Add( SequenceLinks objSeqLink )
		{
			this.List.Add( objSeqLink );
		}

        /// <summary>
        /// Determine whether the input sequence link is already in the collection
        /// </summary>
        /// <param name="objSeqLink">Sequence link</param>
        /// <returns>True if in the collection already</returns>
        public bool Contains(SequenceLinks objSeqLink)
        {
            bool bRet = false;
            foreach (SequenceLinks sm in this)
            {
                // Compares the same three fields as Equals. Throws if the argument is null.
                if (sm.LinkName == objSeqLink.LinkName && sm.LinkStartPosition == objSeqLink.LinkStartPosition && sm.LinkEndPosition == objSeqLink.LinkEndPosition)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

		/// <summary>
		/// To remove the sequence link object
		/// </summary>
		/// <param name="objSequenceLinks">Sequence link object</param>
		public void Remove(SequenceLinks objSequenceLinks)
		{
			List.Remove(objSequenceLinks);
		}
		/// <summary>
		/// Removes item at the given index of the array
		/// </summary>
		/// <param name="index">index of item to be removed</param>
		public void Remove(int index)
		{
			// An out of range index does nothing.
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		#endregion

		#region Indexers
		public SequenceLinks this[int Index]
		{
			get //Getting a value
			{
				return (SequenceLinks) List[Index];
			}

			set 
			{
				List[Index] =  value;
			}
		}
		#endregion
	}
	#endregion
	#endregion
	#region SequenceInformation

	/// <summary>
	/// Class holding sequence information for a CSequence object
	/// </summary>
	public class SequenceInformation
	{
		private string strSequenceName;				/// <summary>
		/// Seqeunce Name
		/// </summary>
		private E_SEQUENCE_TYPE enumSequenceType;		/// <summary>
		/// Sequence type (peptide or protein)
		/// </summary>
		private E_MASSWINDOWTYPE enumMassMatchWindowType;//  /// <summary>
		/// Mass Match used for Auto MS/MS, valid mass types MZ, DA, MA or PPM
		/// </summary>
		private E_MATCH_MASS_SETS[] arrEnumMassMatchSets;	// /// <summary>
		/// Match ions set
		/// </summary>
		private double dblMassMatchWindow;	// /// <summary>
		/// Mass in mass match type for Auto MS/MS comparing
		/// </summary>
		private string strFormula;			// /// <summary>
		/// chemical formula of the compound
		/// </summary>
		private double dblMonoMass;			// /// <summary>
		/// monoisotopic mass of the compound
		/// </summary>
		private double dblAvgMass;				/// <summary>
		/// average mass of the compound
		/// </summary>
		private string[] arrChains;				/// <summary>
		/// Chains for the sequence information
		/// </summary>
		private string[] arrSequence;			/// <summary>
		/// Sequence for sequence information
		/// </summary>
		private SequenceModificationCollection arrModification;	// /// <summary>
		/// Modifications for sequence information
		/// </summary>
		private SequenceLinkCollection arrLinks;				/// <summary>
		/// Links for sequence information
		/// </summary>
		private string[] arrReagentName;			/// <summary>
		/// Reagents for the sequence information
		/// </summary>
		private long lMissedCleavage;					/// <summary>
		/// Number of missed cleavages
		/// </summary>
		private string strDescription;					/// <summary>
		/// Sequence description
		/// </summary>
		private string[] arrProteinPredictedMods;

		/// <summary>
		/// Protein predicted modifications (for export info)
		/// </summary>
		private string[] arrProteinDigestPredictedMods;			/// <summary>
		/// Predicted digest modifications (for export info)
		/// </summary>

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		/// <summary>
		/// Default constructor
		/// </summary>
		public SequenceInformation()
		{
			// Defaults: protein type, a window of 5 in Da. The string arrays and the mass match
			// sets stay null until assigned, so callers must check them before use.
			strSequenceName = "";
			enumSequenceType = E_SEQUENCE_TYPE.E_PROTEIN;
			enumMassMatchWindowType = E_MASSWINDOWTYPE.E_DA;
			dblMassMatchWindow = 5;

			strFormula = "";
			dblAvgMass = 0.0;
			dblMonoMass = 0.0;

			lMissedCleavage = 0;
			strDescription = "";

			arrModification = new SequenceModificationCollection();

			arrLinks = new SequenceLinkCollection();
		}


		#region API to access the RecordValues
		/// <summary>
		/// Name of the Sequence
		/// </summary>
		public string SequenceName
		{
			get
			{
				return this.strSequenceName;
			}
			set
			{
				this.strSequenceName = String.Copy( value );
			}
		}

        /// <summary>
        /// Type of the sequence
        /// </summary>
        public E_SEQUENCE_TYPE SequenceType
        {
            get
            {
                return this.enumSequenceType;
            }
            set
            {
                this.enumSequenceType = value;
            }
        }

        /// <summary>
        /// Match Mass type
        /// </summary>
        public E_MASSWINDOWTYPE MassMatchWindowType
        {
            get
            {
                return this.enumMassMatchWindowType;
            }
            set
            {
                this.enumMassMatchWindowType = value;
            }
        }
		/// <summary>
		/// Match Window Mass
		/// </summary>
		public double MassMatchWindow
		{
			get
			{
				return this.dblMassMatchWindow;
			}
			set
			{
				this.dblMassMatchWindow = value;
			}
		}
		/// <summary>
		/// Set of Match Mass sets
		/// </summary>
		public E_MATCH_MASS_SETS[] EnumMassMatchSets
		{
			get
			{
				return arrEnumMassMatchSets;
			}

			set
			{
				// Setter stores a copy, so later changes to the caller's array do not leak in;
				// throws if value is null. The getter returns the live array.
				this.arrEnumMassMatchSets = new E_MATCH_MASS_SETS[value.Length] ;
				Array.Copy( value, this.arrEnumMassMatchSets, value.Length );
			}
		}

		/// <summary>
		/// Chemical formula of the sequence
		/// </summary>
		public string SequenceFormula
		{
			get
			{
				return this.strFormula;
			}
			set
			{
				this.strFormula = String.Copy( value );
			}
		}
		/// <summary>
		/// Monoisotopic mass for sequence
		/// </summary>
		public double SequenceMonoMass
		{
			get
			{
				return this.dblMonoMass;
			}
			set
			{
				this.dblMonoMass = value;
			}
		}
		/// <summary>
		/// Average mass for the sequence
		/// </summary>
		public double SequenceAvgMass
		{
			get
			{
				return this.dblAvgMass;
			}
			set
			{
				this.dblAvgMass = value;
			}
		}
		/// <summary>
		/// Number of missed cleavage for the sequence
		/// </summary>
		public long SequenceMissedCleavage
		{
			get
			{
				return this.lMissedCleavage;
			}
			set
			{
				this.lMissedCleavage = value;
			}
		}
		/// <summary>
		/// Description for the sequence
		/// </summary>
		public string SequenceDescription
		{
			get
			{
				return this.strDescription;
			}
			set
			{
				this.strDescription = String.Copy( value );
			}
		}
		/// <summary>
		/// Chains for the sequence
		/// </summary>
		public string[] Chains
		{
			get
			{
				return this.arrChains;
			}
			set
			{
                // Copies the caller's array; the getter hands out the stored array itself, so
                // writes through it change this object.
                this.arrChains = new string[value.Length];
				Array.Copy( value, this.arrChains, value.Length );
			}
		}
		/// <summary>
		/// Chain Sequences for the sequenceInformation
		/// </summary>
		public string[] Sequences
		{
			get
			{
				return this.arrSequence;
			}
			set
			{
                this.arrSequence = new string[value.Length];
				Array.Copy( value, this.arrSequence, value.Length );
			}
		}

		/// <summary>
		/// Modifications for the sequence
		/// </summary>
		public SequenceModificationCollection  Modifications
		{
			get
			{
				return this.arrModification;
			}
			set
			{
				// Collections are stored by reference, not cloned; the caller and this object
				// share one instance.
				this.arrModification = value;
			}
		}

		/// <summary>
		/// Links for the sequence
		/// </summary>
		public SequenceLinkCollection Links
		{
			get
			{
				return this.arrLinks;
			}
			set
			{
				this.arrLinks = value;
			}
		}

		/// <summary>
		/// Reagents for the sequence
		/// </summary>
		public string[] Reagents
		{
			get
			{
				return this.arrReagentName;
			}
			set
			{
                this.arrReagentName = new string[value.Length];
				Array.Copy( value, this.arrReagentName, value.Length );
			}
		}
		/// <summary>
		/// Protein predicted modifications for the sequence
		/// </summary>
		public string[] ProteinPredictedMods
		{
			get
			{
				return this.arrProteinPredictedMods;
			}
			set
			{
				this.arrProteinPredictedMods = new string[value.Length];
				Array.Copy( value, this.arrProteinPredictedMods, value.Length );
			}
		}
		/// <summary>
		/// Protein predicted digest modifications
		/// </summary>
		public string[] ProteinDigestPredictedMods
		{
			get
			{
				return this.arrProteinDigestPredictedMods;
			}
			set
			{
				this.arrProteinDigestPredictedMods = new string[value.Length];
				Array.Copy( value, this.arrProteinDigestPredictedMods, value.Length );
			}
		}
		/// <summary>
		/// Chain information at that index
		/// </summary>
		/// <param name="nIndex">Chain index</param>
		/// <returns>Chain details</returns>
		public string GetChain(int nIndex)
		{
			// A negative index passes this check and makes the indexer throw; an index past the
			// end or a null array yields an empty string.
			if (this.arrChains != null && nIndex < this.arrChains.Length)
			{
				return this.arrChains[nIndex];
			}
			return "";
		}

		/// <summary>
		/// Sets a chain for the chain index
		/// </summary>
		/// <param name="nIndex">Chain index</param>
		/// <param name="strChain">Chain details</param>
		public void SetChain(int nIndex, string strChain)
		{
			// Writes past the end, into a null array or with a null value are dropped silently; a
			// negative index throws.
			if (this.arrChains != null && nIndex < this.arrChains.Length && strChain != null)
			{
				this.arrChains[nIndex] = String.Copy( strChain );
			}
			return ;
		}

		/// <summary>
		/// Sequence for the chain index
		/// </summary>
		/// <param name="nIndex">Index for sequecne to be searched</param>
		/// <returns>Sequence for the on the index</returns>
		public string GetSequence(int nIndex)
		{
			if (this.arrSequence != null && nIndex < this.arrSequence.Length)
			{
				return this.arrSequence[nIndex];
			}
			return "";
		}

		/// <summary>
		/// Set sequence for a given chain index
		/// </summary>
		/// <param name="nIndex">Chain index</param>
		/// <param name="strSequence">Sequence</param>
		public void SetSequence(int nIndex, string strSequence)
		{
			if (this.arrSequence != null && nIndex < this.arrSequence.Length && strSequence != null)
			{
				this.arrSequence[nIndex] = String.Copy( strSequence );
			}
			return ;
		}

		/// <summary>
		///	Get the reagent name with the given index
		/// </summary>
		/// <param name="nIndex">index of the reagent to be searched</param>
		/// <returns>Reagent name</returns>
		public string GetReagent(int nIndex)
		{
			if (this.arrReagentName != null && nIndex < this.arrReagentName.Length)
			{
				return this.arrReagentName[nIndex];
			}
			return "";
		}

		/// <summary>
		/// Sets reagent for the given index
		/// </summary>
		/// <param name="nIndex">index of the reagent</param>
		/// <param name="strReagent">Reagent detail</param>
		public void SetReagent(int nIndex, string strReagent)
		{
			if (this.arrReagentName != null && nIndex < this.arrReagentName.Length && strReagent != null)
			{
				this.arrReagentName[nIndex] = String.Copy( strReagent );
			}
			return ;
		}

		/// <summary>
		/// Gets the protein predicted modification
		/// </summary>
		/// <param name="nIndex">Index of the protein predicted modification</param>
		/// <returns>Protein predicted modification</returns>
		public string GetProteinPredictedModification(int nIndex)
		{
			if (this.arrProteinPredictedMods != null && nIndex < this.arrProteinPredictedMods.Length)
			{
				return this.arrProteinPredictedMods[nIndex];
			}
			return "";
		}

		/// <summary>
		/// Set the protein predicted modification with the given index
		/// </summary>
		/// <param name="nIndex">Protein predicted modification</param>
		/// <param name="strProteinPredictedModification">Protein predicted details</param>
		public void SetProteinPredictedModification(int nIndex, string strProteinPredictedModification)
		{
			if (this.arrProteinPredictedMods != null && nIndex < this.arrProteinPredictedMods.Length && strProteinPredictedModification != null)
			{
				this.arrProteinPredictedMods[nIndex] = String.Copy( strProteinPredictedModification );
			}
			return ;
		}
		
		/// <summary>
		/// GetProteinDigestPredictedModification
		/// </summary>
		public string GetProteinDigestPredictedModification(int nIndex)
		{
			if (this.arrProteinDigestPredictedMods != null && nIndex < this.arrProteinDigestPredictedMods.Length)
			{
				return this.arrProteinDigestPredictedMods[nIndex];
			}
			return "";
		}
		
		/// <summary>
		/// SetProteinDigestPredictedModification
		/// </summary>
		public void SetProteinDigestPredictedModification(int nIndex, string strProteinDigestPredictedModification)
		{
			if (this.arrProteinDigestPredictedMods != null && nIndex < this.arrProteinDigestPredictedMods.Length && strProteinDigestPredictedModification != null)
			{
				this.arrProteinDigestPredictedMods[nIndex] = String.Copy( strProteinDigestPredictedModification );
			}
			return ;
		}

		#endregion
	}
	#endregion

	#region SequenceInformationCollection

	/// <summary>
	/// Collection of info classes per sequence
	/// </summary>
	public class SequenceInformationCollection : System.Collections.CollectionBase
	{
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Basic interface access
		/// <summary>
		/// Adds a SequenceInformation to the collection
		/// </summary>
		/// <param name="objSequenceInformation">SequenceInformation that needs to be added</param>
		public void Add( SequenceInformation objSequenceInformation )
		{
			this.List.Add( objSequenceInformation );
		}

		/// <summary>
		/// To remove the modification object
		/// </summary>
		/// <param name="objSequenceInformation">Sequence Information object</param>
		public void Remove(SequenceInformation objSequenceInformation)
		{
			List.Remove(objSequenceInformation);
		}

		/// <summary>
		/// Out of range indexes are ignored.
		/// </summary>
		public void RemoveAtIndex(int index)
		{
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		#endregion

		#region Indexers
		public SequenceInformation this[int Index]
		{
			get //Getting a value
			{
				return (SequenceInformation) List[Index];
			}

			set 
			{
				List[Index] =  value;
			}
		}

		#endregion
		/// <summary>
		/// Insert the specified SequenceInformation object in the specified pos
		/// </summary>
		/// <param name="index">index where object to be inserted</param>
		/// <param name="objSequenceInformation">Sequence Information object</param>
		public void Insert(int index, SequenceInformation objSequenceInformation)
		{
			// Index equal to Count appends at the end.
			if (index > Count || index < 0)
			{}
			else
			{
				List.Insert(index, objSequenceInformation);
			}
		}

		/// <summary>
		/// Determine whether the contains the SequenceInformation class
		/// </summary>
		public bool Contains( SequenceInformation objSequenceInformation )
		{
			bool bRet = false;
			foreach( SequenceInformation tmp in this )
			{
				if( tmp.SequenceName == objSequenceInformation.SequenceName &&
					tmp.SequenceType == objSequenceInformation.SequenceType &&
					tmp.MassMatchWindowType == objSequenceInformation.MassMatchWindowType &&
					tmp.MassMatchWindow == objSequenceInformation.MassMatchWindow  &&
					tmp.SequenceFormula == objSequenceInformation.SequenceFormula  &&
					tmp.SequenceMonoMass == objSequenceInformation.SequenceMonoMass  &&
					tmp.SequenceAvgMass == objSequenceInformation.SequenceAvgMass  && 
					object.Equals(tmp.Modifications, objSequenceInformation.Modifications)  && 
					object.Equals(tmp.Links, objSequenceInformation.Links)  && 
					tmp.SequenceDescription == objSequenceInformation.SequenceDescription  )
				{
                    // Chains, sequences and reagents do not take part in the match.
                    foreach (string chainString in tmp.Chains ?? new string[0])
                    {
                    }
					bRet = true;
					break;
				}
			}
			
			return bRet;
		}

		/// <summary>
		/// Detmrmne the index of an specific Sequence information
		/// </summary>
		/// <param name="objSequenceInformation">Sequence information</param>
		/// <returns>index of information object</returns>
		public int IndexOf( SequenceInformation objSequenceInformation)
		{
			// SequenceInformation does not override Equals, so this finds only the same instance.
			return List.IndexOf( objSequenceInformation );
		}

	}
	#endregion

	#region Compound information collection
	/// <summary>
	/// Collection of info classes per sequence
	/// </summary>
	public class CompoundInformationCollection : System.Collections.CollectionBase
	{
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

		#region Basic interface access
		/// <summary>
		/// Adds a CompoundInformation to the collection
		/// </summary>
		/// <param name="objCompoundInformation">CompoundInformation that needs to be added</param>
		public void Add( CompoundInformation objCompoundInformation )
		{
			this.List.Add( objCompoundInformation );
		}

		/// <summary>
		/// To remove the modification object
		/// </summary>
		/// <param name="objCompoundInformation">Compound Information object</param>
		public void Remove(CompoundInformation objCompoundInformation)
		{
			List.Remove(objCompoundInformation);
		}

		/// <summary>
		/// Out of range indexes are ignored.
		/// </summary>
		public void RemoveAtIndex(int index)
		{
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		#endregion

		#region Indexers
		public CompoundInformation this[int Index]
		{
			get //Getting a value
			{
				return (CompoundInformation) List[Index];
			}

			set 
			{
				List[Index] =  value;
			}
		}

		#endregion
		/// <summary>
		/// Insert the specified CompoundInformation object in the specified pos
		/// </summary>
		/// <param name="index">index where object to be inserted</param>
		/// <param name="objCompoundInformation">Compound Information object</param>
		public void Insert(int index, CompoundInformation objCompoundInformation)
		{
			// Index equal to Count appends at the end.
			if (index > Count || index < 0)
			{}
			else
			{
				List.Insert(index, objCompoundInformation);
			}
		}

		/// <summary>
		/// Determine whether the contains the CompoundInformation class
		/// </summary>
		public bool Contains(CompoundInformation objCompoundInformation)
		{
			bool bRet = false;
			foreach( CompoundInformation tmp in this )
			{
				// Doubles are compared exactly, so values that differ only by rounding do not
				// match. Area, peak width and clusters are not compared.
				if( tmp.AlgorithmName == objCompoundInformation.AlgorithmName &&
					tmp.CompoundRetentionTime == objCompoundInformation.CompoundRetentionTime &&
					tmp.CompoundAvgMass == objCompoundInformation.CompoundAvgMass &&
					tmp.CompoundMonoMass == objCompoundInformation.CompoundMonoMass )
				{
					bRet = true;
					break;
				}
			}
			
			return bRet;
		}

		/// <summary>
		/// Detmrmne the index of an specific compound information
		/// </summary>
		/// <param name="objCompoundInformation">Compound information</param>
		/// <returns>index of compound object</returns>
		public int IndexOf( CompoundInformation objCompoundInformation)
		{
			return List.IndexOf( objCompoundInformation );
		}

	}
	#endregion

	#region CompoundInformation

	/// <summary>
	/// Class holding information about compound whose
	/// molecuar composition is determined by a deconvolution
	/// algorithm
	/// </summary>
	public class CompoundInformation
	{
		double dblMonoMass; /// mono isotopic mass of this compound
		double dblAvgMass;	///average mass of the compound
		string sAlgorithmName;	/// Algorithm name
		CompIsotopeClusterInfo [] isotopeClusters; //List of isotope clusters if compound is
		// flagged as it gas an isotope cluster list, the species expression
		// indicates the ion stoichiometry for that cluster
		double dblArea;		///area of the peak in the TIC
		double dblRetentionTime; // retention time on tic where compound has apex
		double dblRetentionTimePeakWidth; // retention time peak width

        /// <summary>
        /// The list is created empty, but the setter accepts any value including null.
        /// </summary>
        private List<IMassSpectrum> m_cpdMsMsSpectra = new List<IMassSpectrum>();

        public List<IMassSpectrum> cpdMSMSSpectra
        {
            get { return m_cpdMsMsSpectra; }
            set { this.m_cpdMsMsSpectra = value; }
        }
	
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
		public CompoundInformation()
		{
			dblMonoMass = 0.0;
			dblAvgMass = 0.0;
			sAlgorithmName = "";
			dblArea = 0.0;
			dblRetentionTime = 0.0;
			dblRetentionTimePeakWidth = 0.0;
			// Clusters stay null until assigned; readers must check.
			isotopeClusters = null;
		}

		/// <summary>
		/// New constructor distinguishing between avg and mono mass
		/// </summary>
		/// <param name="dMonoMass"></param>
		/// <param name="dAvgMass"></param>
		/// <param name="sAlgorithmName"></param>
		/// <param name="dArea"></param>
		/// <param name="dRetentionTime"></param>
		/// <param name="dRetentionTimePeakWidth"></param>
		public CompoundInformation( double dMonoMass, double dAvgMass, string sAlgorithmName, double dArea, double dRetentionTime, double dRetentionTimePeakWidth )
		{
			// This constructor leaves the clusters null.
			this.dblMonoMass = dMonoMass;
			dblAvgMass = dAvgMass;
			this.sAlgorithmName = sAlgorithmName;
			dblArea = dArea;
			dblRetentionTime = dRetentionTime;
			this.dblRetentionTimePeakWidth = dRetentionTimePeakWidth;
		}

		/// <summary>
		/// Compound Mono Mass
		/// </summary>
		/// <returns>Returns compound mono mass</returns>
		public double CompoundMonoMass
		{
			get
			{
				return this.dblMonoMass;
			}
			set
			{
				this.dblMonoMass = value;
			}
		}

		/// <summary>
		/// Compound Avg Mass
		/// </summary>
		/// <returns>Returns compound avg mass</returns>
		public double CompoundAvgMass
		{
			get
			{
				return this.dblAvgMass;
			}
			set
			{
				this.dblAvgMass = value;
			}
		}

		/// <summary>
		/// Compound Algorithm name
		/// </summary>
		public string AlgorithmName
		{
			get
			{
				return this.sAlgorithmName;
			}
			set
			{
				this.sAlgorithmName = value;
			}
		}

		/// <summary>
		/// Compound Area
		/// </summary>
		public double CompoundArea
		{
			get
			{
				return this.dblArea;
			}
			set
			{
				this.dblArea = value;
			}
		}
		/// <summary>
		/// Compound RT
		/// </summary>
		public double CompoundRetentionTime
		{
			get
			{
				return this.dblRetentionTime;
			}
			set
			{
				this.dblRetentionTime = value;
			}
		}
		/// <summary>
		/// Retention time peak width
		/// </summary>
		public double CompoundRetentionTimePeakWidth
		{
			get
			{
				return this.dblRetentionTimePeakWidth;
			}
			set
			{
				this.dblRetentionTimePeakWidth = value;
			}
		}

		/// <summary>
		/// Compound isotope clusters for the compound information
		/// </summary>
		public CompIsotopeClusterInfo[] CompIsotopeClusters
		{
			get
			{
				return this.isotopeClusters;
			}
			set
			{
				// Throws if value is null, so clusters cannot be reset to null through this
				// setter; the array is copied but the elements are shared.
				this.isotopeClusters = new CompIsotopeClusterInfo[value.Length] ;
				Array.Copy( value, this.isotopeClusters, value.Length );
			}
		}
	}
	#endregion
	#region Compund Isotope cluster
	/// <summary>
	/// Isotope cluster information for a compound
	/// </summary>
	public class CompIsotopeClusterInfo
	{
		private double dblMonoMass;		/// mono isotopic mass of this cluster
		private int Z;					/// charge state of the cluster isotopes
		private string IonSpeciesExpression;	/// expression of the ion species for this cluster
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
		public CompIsotopeClusterInfo ()
		{
			dblMonoMass = 0.0;
			// Zero marks a charge that has not been set.
			Z = 0; // unitiialized
			IonSpeciesExpression = ""; // unitiialized
		}
		
		public CompIsotopeClusterInfo (double dMonoMass, int iZ, string strIonSpeciesExp)
		{
			dblMonoMass= dMonoMass;
			Z = iZ;
			IonSpeciesExpression =  strIonSpeciesExp;
		}

		/// <summary>
		/// Isotope cluster monoisotopic mass
		/// </summary>
		public double CompIsotopeClusterMonoMass
		{
			get
			{
				return this.dblMonoMass;
			}
			set
			{
				this.dblMonoMass = value;
			}
		}

		/// <summary>
		/// Isotope cluster charge
		/// </summary>
		public int CompIsotopeClusterZ
		{
			get
			{
				return this.Z;
			}
			set
			{
				this.Z = value;
			}
		}

		/// <summary>
		/// Isotope cluster species
		/// </summary>
		public string CompIsotopeClusterSpecies
		{
			get
			{
				return this.IonSpeciesExpression;
			}
			set
			{
				this.IonSpeciesExpression = value;
			}
		}
	}

	/// <summary>
	/// compound isotope information for a peak in isotope cluster of a compound
	/// </summary>
	public class CompIsotopeInfo
	{
		private double dblMonoMass;		// mono isotopic mass of mono isotopic peak
		private double dblAbundance;	// relative abundance of mono isotopic peak (parent = 1.0)

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
		public CompIsotopeInfo ()
		{
			dblMonoMass = 0.0;
			dblAbundance = 0.0;
		}
		
		public CompIsotopeInfo (double dMonoMass, double dAbundance)
		{
			this.dblMonoMass= dMonoMass;
			this.dblAbundance = dAbundance;
		}

		/// <summary>
		/// Isotope cluster monoisotopic mass
		/// </summary>
		public double CompIsotopeMonoMass
		{
			get
			{
				return this.dblMonoMass;
			}
			set
			{
				this.dblMonoMass = value;
			}
		}

		/// <summary>
		/// relative abundance of isotope ( parent isotope cluster = 1.0)
		/// </summary>
		public double CompIsotopeAbundance
		{
			get
			{
				return this.dblAbundance;
			}
			set
			{
				this.dblAbundance = value;
			}
		}
	}
	#endregion

	#region Compound Settings

	/// <summary>
	/// Class holding Compound Settings
	/// </summary>
	public class CompoundSettings
	{
		double dblStartRT;		/// Start RT
		double dblEndRT;		/// End RT
		double dblStartMass;	/// Start Mass
		double dblEndMass;		/// End Mass
		double dblSignalToNoise;/// Signal to noise
		bool bInfusionData;     /// input is infusion data?
		int periodNumber;       /// CIDQTOF property allow multiple spectra merging
		
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
		/// <summary>
		/// Default constructor
		/// </summary>
		public CompoundSettings()
		{
			dblStartRT = 0;
			dblEndRT = 0;
			dblStartMass = 0;
			dblEndMass = 0;
			dblSignalToNoise = 0;
			// The period number defaults to 1 while every other setting defaults to zero.
			periodNumber = 1;
			bInfusionData = false;
		}

		/// <summary>
		/// Constructor passing whether the data is from infusion or LC
		/// </summary>
		/// <param name="dStartRT"></param>
		/// <param name="dEndRT"></param>
		/// <param name="dStartMass"></param>
		/// <param name="dEndMass"></param>
		/// <param name="dSignalToNoise"></param>
		/// <param name="periodNumber"></param>
		/// <param name="bInfusion"></param>
		public CompoundSettings(double dStartRT, double dEndRT, double dStartMass, double dEndMass, double dSignalToNoise, int periodNumber, bool bInfusion)
		{
			this.dblStartRT = dStartRT;
			this.dblEndRT = dEndRT;
			this.dblStartMass = dStartMass;
			this.dblEndMass = dEndMass;
			this.dblSignalToNoise = dSignalToNoise;
			this.periodNumber = periodNumber;
			this.bInfusionData = bInfusion;
		}

		/// <summary>
		/// Start RT of Compound Settings
		/// </summary>
		public double StartRetentionTime
		{
			get
			{
				return this.dblStartRT;
			}
			set 
			{
				this.dblStartRT = value;
			}
		}

		/// <summary>
		/// End RT of the Compound settings
		/// </summary>
		public double EndRetentionTime
		{
			get
			{
				return this.dblEndRT;
			}
			set 
			{
				this.dblEndRT = value;
			}
		}

		/// <summary>
		/// Start mass of the compound settings
		/// </summary>
		public double StartMass
		{
			get
			{
				return this.dblStartMass;
			}
			set 
			{
				this.dblStartMass = value;
			}
		}

		/// <summary>
		/// End mass of the Compound settings
		/// </summary>
		public double EndMass
		{
			get
			{
				return this.dblEndMass;
			}
			set 
			{
				this.dblEndMass = value;
			}
		}

		/// <summary>
		/// Signal to noise ratio for compound settings
		/// </summary>
		public double SignalToNoise
		{
			get
			{
				return this.dblSignalToNoise;
			}
			set 
			{
				this.dblSignalToNoise = value;
			}
		}

        public int PeriodNumber
        {
            get
            {
                return this.periodNumber;
            }
            set
            {
                this.periodNumber = value;
            }
        }

		/// <summary>
		/// Is this infusion data?  Infusion data will have one time continuum so it is deconvoluted differently
		/// </summary>
		public bool InfusionData
		{
			get
			{
				return this.bInfusionData;
			}
			set 
			{
				this.bInfusionData = value;
			}
		}




	}
	#endregion
	#region DigestLocationCollection
	/// <summary>
	/// Collection of digested locations
	/// </summary>
	[Serializable()]
	public class DigestLocationCollection : System.Collections.CollectionBase
	{
        /// <summary>
        /// Never assigned, so it is always 0; it is not used.
        /// </summary>
        private readonly int m_version;
		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
		#region Clone
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>Cloned object</returns>
		public DigestLocationCollection Clone()
		{
			DigestLocationCollection loc = new DigestLocationCollection();
			// Deep copy via each element's Clone.
			foreach( DigestSeqLocation tmp in this )
			{
				loc.Add( tmp.Clone() );
			}
			return loc;
		}
		#endregion
		#region Equal
		/// <summary>
		/// Determines whether two Objects are equal
		/// </summary>
		/// <param name="other">Other Object</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public override bool Equals(object other)
		{						
			if (other == null)
			{
				return false;
			}
			DigestLocationCollection objCollection = other as DigestLocationCollection;
			return this.Equals(objCollection);
		}
		/// <summary>
		/// Overrides the equals operator
		/// </summary>
		/// <param name="other">Other Class</param>
		/// <returns>true if the obj parameter is the same instance as this instance, or if both are class instances and have identical values; otherwise, false.</returns>
		public bool Equals(DigestLocationCollection other)
		{
			if (other == null)
			{
				return false;
			}
			// Order counts when comparing.
			if( this.List.Count != other.List.Count )
			{
				return false;
			}
			for( int nIndex = 0; nIndex < this.List.Count; nIndex++ )
			{
				if( !( (DigestSeqLocation) this.List[nIndex]).Equals((DigestSeqLocation) other.List[nIndex]) ) 
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// GetHashCode
		/// </summary>
		public override int GetHashCode()
		{
			// Reference hash with a content-based Equals; equal collections can hash differently.
			return base.GetHashCode ();
		}
		#endregion
		#region Basic interface access
		/// <summary>
		/// Adds a DigestSeqLocation to the collection
		/// </summary>
		/// <param name="objDigestSeqLocation">DigestSeqLocation that needs to be added</param>
		public void Add( DigestSeqLocation objDigestSeqLocation )
		{
			this.List.Add( objDigestSeqLocation );
		}
		/// <summary>
		/// remove
		/// </summary>
		/// <param name="index">index</param>
		public void Remove(int index)
		{
			// Out of range indexes are ignored, the same as RemoveAtIndex.
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		#endregion
		#region Indexers
		public DigestSeqLocation this[int Index]
		{
			get //Getting a value
			{
				return (DigestSeqLocation) List[Index];
			}
			set 
			{
				List[Index] =  value;
			}
		}
		#endregion
		/// <summary>
		/// to remove specific sequence
		/// </summary>
		/// <param name="index">index</param>
		public void RemoveAtIndex(int index)
		{
			if (index > Count - 1 || index < 0)
			{}
			else
			{
				List.RemoveAt(index);
			}
		}
		/// <summary>
		/// Insert the specified digest location object in the specified pos
		/// </summary>
		/// <param name="index">index where object to be inserted</param>
		/// <param name="objDigestSeqLocation">Digest location object</param>
        public void Insert(int index, DigestSeqLocation objDigestSeqLocation)
        {
            // Index equal to Count appends at the end.
            if (index > Count || index < 0)
            {
            } 		// BUG #89243 -  Out of range index causes exception, so we ignore it.
            else
            {
                List.Insert(index, objDigestSeqLocation);
            }
        }

		/// <summary>
		/// Determine whether the contains the DigestSeqLocation class
		/// </summary>
		public bool Contains( DigestSeqLocation objDigestSeqLocation )
		{
			bool bRet = false;
			foreach( DigestSeqLocation tmp in this )
			{
				// Throws if the argument is null.
				if( tmp.ChainName == objDigestSeqLocation.ChainName &&
					tmp.SubSequence == objDigestSeqLocation.SubSequence &&
					tmp.SeqStartPosition == objDigestSeqLocation.SeqStartPosition &&
					tmp.SeqEndPosition == objDigestSeqLocation.SeqEndPosition
						)
				{
					bRet = true;
					break;
				}
			}
			return bRet;
		}
		/// <summary>
		/// Detmrmne the index of an specific digest location
		/// </summary>
		/// <param name="objDigestSeqLocation">Digest location</param>
		/// <returns>index of digest location object</returns>
		public int IndexOf( DigestSeqLocation objDigestSeqLocation)
		{
			return List.IndexOf( objDigestSeqLocation );
		}
	}
	#endregion
}
