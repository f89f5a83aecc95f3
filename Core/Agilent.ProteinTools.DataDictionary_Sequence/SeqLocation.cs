/*
 * Holds the values that describe digested and synthetic subsequences and the peptide matches found
 * for them, and lets callers copy, compare and persist them. DigestSeqLocation and
 * DigestInformation implement ISerializable with keyed entries and a version number, so each
 * GetObjectData must stay in step with its deserializing constructor. Several classes are typed
 * lists built on CollectionBase. In these lists, Contains compares selected property values, while
 * Remove and IndexOf go through the IList, which uses each element's Equals.
 * ProteinPeptideMatchInformation carries the measured result fields. DigestMatchInformation and
 * SyntheticMatchInformation derive from it and add the location data for their kind of
 * subsequence.
 */
using System;											// Exception
using System.Collections;
using System.Collections.Generic;
using System.IO;// File
using System.Runtime.InteropServices;					// Marshal, GetHRForException
using System.Xml;										// Xml 
using System.Runtime.Serialization;						// SerializationException, ISerializable, SerializationInfo, StreamingContext
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

using DACP = Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.DataDictionary_Sequence
{
	    /// <summary>
	    /// Records a subsequence of a named chain with its start, end and missed-cleavage count.
	    /// The serialized form uses explicit keys, so GetObjectData and the protected constructor
	    /// must use the same key names.
	    /// </summary>
	    [Serializable]
    public class DigestSeqLocation : ISerializable
	{
        /// <summary>
        /// Written as the first serialized entry. The deserializing constructor accepts only 0, so
        /// raising this value requires a matching read branch there.
        /// </summary>
        int m_version = 0;

		/// <summary>
		/// Strings default to empty rather than null because GetHashCode calls GetHashCode on both
		/// strings and needs them non-null.
		/// </summary>
		public DigestSeqLocation()
		{
			strChainName				= "";
			strSubsequence				= "";
			iSeqStartPos				= 0;
			iSeqEndPos					= 0;
			iMissedCleavage				= 0;
		}

        /// <summary>
        /// Assigns the arguments directly, without the String.Copy the setters use. A null name or
        /// subsequence is accepted here, although the setters would throw ArgumentNullException for
        /// the same value.
        /// </summary>
        public DigestSeqLocation(string szName, string szSubSeq,
									 int startPos, int endPos, int missedCleavage )
		{
			strChainName				= szName;
			strSubsequence				= szSubSeq;
			iSeqStartPos				= startPos;
			iSeqEndPos					= endPos;
			iMissedCleavage				= missedCleavage;
		}

        /// <summary>
        /// Copies all five values through the five-argument constructor, including the
        /// missed-cleavage count that Equals ignores. Strings are immutable, so sharing them
        /// between original and copy has no visible effect.
        /// </summary>
        public DigestSeqLocation Clone()
        {
            DigestSeqLocation objDigestLocation = new DigestSeqLocation(this.ChainName, this.SubSequence,
                                                                    this.SeqStartPosition, this.SeqEndPosition, this.MissCleavage);

            return objDigestLocation;
        }

        #region ISerializable Members
        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// ISerializable reference, such as the one a formatter uses. Each key carries the
        /// "DigestSeqLocation+" prefix. Renaming a key stops data that was written earlier from
        /// being read back.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string key = "DigestSeqLocation+";

            // version 0:
            info.AddValue(key + "m_version", m_version);
            info.AddValue(key + "strChainName", strChainName, typeof(string));
            info.AddValue(key + "strSubsequence", strSubsequence, typeof(string));
            info.AddValue(key + "iSeqStartPos", iSeqStartPos, typeof(int));
            info.AddValue(key + "iSeqEndPos", iSeqEndPos, typeof(int));
            info.AddValue(key + "iMissedCleavage", iMissedCleavage, typeof(int));
        }

        /// <summary>
        /// The formatter calls this constructor. It reads the version first and rejects any value
        /// other than 0 with a SerializationException. It then fills the five fields from the keys
        /// GetObjectData wrote. A missing key makes GetInt32 or GetValue throw, and that exception
        /// reaches the caller unchanged.
        /// </summary>
        protected DigestSeqLocation(SerializationInfo info, StreamingContext context)
        {
            try
            {
                string key = "DigestSeqLocation+";

                int version = info.GetInt32(key + "m_version");
                if (version != 0)
                {
                    throw new SerializationException("Unrecognized m_version for DigestSeqLocation deserialization: " + version.ToString());
                }

                if (version == 0)
                {
                    this.strChainName = (string)info.GetValue(key + "strChainName", typeof(string));
                    this.strSubsequence = (string)info.GetValue(key + "strSubsequence", typeof(string));
                    this.iSeqStartPos = (int)info.GetValue(key + "iSeqStartPos", typeof(int));
                    this.iSeqEndPos = (int)info.GetValue(key + "iSeqEndPos", typeof(int));
                    this.iMissedCleavage = (int)info.GetValue(key + "iMissedCleavage", typeof(int));
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Equals
        /// <summary>
        /// Returns false for null or for a different runtime type, so an instance of a derived
        /// class never equals a base instance. Otherwise it hands off to the typed overload.
        /// </summary>
        public override bool Equals(object another)
        {
            if (another == null)
            {
                return false;
            }
            if (this.GetType() != another.GetType())
            {
                return false;
            }
            DigestSeqLocation objDigestSeqLocation = another as DigestSeqLocation;
            return this.Equals(objDigestSeqLocation);
        }

        /// <summary>
        /// Compares chain name, subsequence, start and end. The missed-cleavage count is not part
        /// of equality: two locations that differ only in it compare equal and, as GetHashCode also
        /// leaves it out, hash alike. The cast to object checks for null without calling the
        /// overloaded ==, which would recurse.
        /// </summary>
        public bool Equals(DigestSeqLocation another)
        {
            if ((object)another == null)
            {
                return false;
            }
            return (strChainName == another.strChainName &&
				strSubsequence == another.strSubsequence &&
				iSeqStartPos == another.iSeqStartPos &&
				iSeqEndPos == another.iSeqEndPos);


        }

        /// <summary>
        /// Two null references compare as equal; a null and a non-null reference compare as not
        /// equal.
        /// </summary>
        public static bool operator ==(DigestSeqLocation loc1, DigestSeqLocation loc2)
        {
            // The casts to object make these reference checks instead of calls back into this
            // operator.
            if ((object)loc1 == null)
            {
                return (object)loc2 == null;
            }
            if ((object)loc2 == null)
            {
                return false;
            }
            return loc1.Equals(loc2);
        }

        /// <summary>
        /// Defined as the negation of ==, so both operators handle null the same way.
        /// </summary>
        public static bool operator !=(DigestSeqLocation loc1, DigestSeqLocation loc2)
        {
            return !(loc1 == loc2);
        }
        #endregion

        #region Hashcode
        /// <summary>
        /// Adds the hash codes of the same four fields that Equals compares, so equal objects get
        /// equal hashes. The int sum wraps on overflow in the default unchecked context. Both
        /// strings must be non-null, which the parameterless constructor and the setters guarantee.
        /// </summary>
        public override int GetHashCode()
        {
            return strChainName.GetHashCode() +
               strSubsequence.GetHashCode() +
               iSeqStartPos.GetHashCode() +
               iSeqEndPos.GetHashCode();
        }
        #endregion

        #region Properties
        public string ChainName
        {
            get
            {
                return strChainName;
            }
            set
            {
                // String.Copy returns a new string with the same content and throws
                // ArgumentNullException for null, so this setter never stores null.
                strChainName = (String.Copy(value));
            }
        }
		
		public string SubSequence
        {
            get
            {
                return strSubsequence;
            }
            set
            {
                strSubsequence = (String.Copy(value));
            }
        }

        /// <summary>
        /// Stored without range checks. Nothing here ties the start to the end or to the
        /// subsequence length.
        /// </summary>
        public int SeqStartPosition
        {
            get
            {
                return iSeqStartPos;
            }
            set
            {
                iSeqStartPos = value;
            }
        }

        public int SeqEndPosition
        {
            get
            {
                return iSeqEndPos;
            }
            set
            {
                iSeqEndPos = value;
            }
        }

        /// <summary>
        /// Carried by Clone and by serialization, but left out of Equals and GetHashCode.
        /// </summary>
        public int MissCleavage
        {
            get
            {
                return iMissedCleavage;
            }
            set
            {
                iMissedCleavage = value;
            }
        }
        #endregion

        #region members
        private string strChainName;
        private string strSubsequence;
        private int iSeqStartPos;
        private int iSeqEndPos;
        private int iMissedCleavage;
        #endregion members

        /// <summary>
        /// Every class in this namespace creates a TraceSwitch with the name "PeptideServer", so a
        /// single configuration switch of that name sets the trace level for all of them.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
    }// end class DigestSeqLocation

    /// <summary>
    /// A typed list of DigestInformation. Clone builds a new list from each element's own Clone, so
    /// changing a cloned element does not change the stored one.
    /// </summary>
    [Serializable]
    public class DigestInformationCollection : System.Collections.CollectionBase
    {
        public DigestInformationCollection Clone()
        {
            DigestInformationCollection objCollection = new DigestInformationCollection();
            // Clones the elements in enumeration order, so the copy keeps the original order and
            // count.
            foreach (DigestInformation objDigestInformation in this)
            {
                objCollection.Add(objDigestInformation.Clone());
            }
            return objCollection;
        }

        /// <summary>
        /// Going through List runs CollectionBase validation, which rejects a null element with
        /// ArgumentNullException.
        /// </summary>
        public void Add(DigestInformation objDigestInformation)
        {
            List.Add(objDigestInformation);
        }

        /// <summary>
        /// The IList removes the first element whose Equals override returns true.
        /// DigestInformation compares by value, so this can remove a different instance with equal
        /// fields. CollectionBase throws ArgumentException when no element matches.
        /// </summary>
        public void Remove(DigestInformation objDigestInformation)
        {
            List.Remove(objDigestInformation);
        }

        public void RemoveAtIndex(int index)
        {
            // Out-of-range indexes are ignored without an error. For example, with Count 3, index
            // 3 or -1 does nothing, and index 2 removes the last element.
            if (index > (Count - 1) || index < 0)
            {
                return;
            }
            else
            {
                List.RemoveAt(index);
            }
        }

        /// <summary>
        /// Unlike RemoveAtIndex, the indexer has no guard, so an out-of-range index throws
        /// ArgumentOutOfRangeException from the underlying list.
        /// </summary>
        public DigestInformation this[int Index]
        {
            get
            {
                return (DigestInformation)List[Index];
            }
            set
            {
                List[Index] = value;
            }
        }

        public void Insert(int index, DigestInformation objDigestInformation)
        {
            // Accepts only indexes 0 through Count-1, so it cannot append at the end. On an empty
            // list, Count-1 is -1, so every index is ignored; use Add in those cases.
            if (index > (Count - 1) || index < 0)
            {
                return;
            }
            else
            {
                List.Insert(index, objDigestInformation);
            }
        }

        /// <summary>
        /// A linear scan that matches on Links, Modifications and Locations only, each through its
        /// own Equals, and stops at the first match. Enzyme name, masses and predicted modification
        /// are not compared. IndexOf and Remove use the full Equals override instead, so Contains
        /// can return true while IndexOf returns -1.
        /// </summary>
        public bool Contains(DigestInformation objDigestInformation)
        {
            bool isContained = false;

            foreach (DigestInformation objTempDigestInformation in this)
            {
                if (objTempDigestInformation.Links.Equals(objDigestInformation.Links) &&
                    objTempDigestInformation.Modifications.Equals(objDigestInformation.Modifications) &&
                    objTempDigestInformation.Locations.Equals(objDigestInformation.Locations))
                {
                    isContained = true;
                    break;
                }
            }
            return isContained;
        }

        public int IndexOf(DigestInformation objDigestInformation)
        {
            // The IList search uses the DigestInformation Equals override and returns -1 when
            // nothing is equal.
            return List.IndexOf(objDigestInformation);
        }

        protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
    }

	/// <summary>
	/// Groups an enzyme name, two target masses, modification, link and location collections, and
	/// predicted modification data. Version 1 of the serialized form added DigestLocationName to
	/// the stream. PredictedModificationCollection is not written.
	/// </summary>
	[Serializable]
	public class DigestInformation : ISerializable
	{
        /// <summary>
        /// The format version this class writes. The deserializing constructor reads versions 0 and
        /// 1 and throws for anything higher.
        /// </summary>
        int m_version = 1;

		/// <summary>
		/// Gives every field a non-null value, either an empty string or a new empty collection.
		/// Equals and GetHashCode dereference all of the fields they use, so they work on a freshly
		/// built instance.
		/// </summary>
		public DigestInformation()
		{
            strEnzymeName               = "";
            dblTargetMass               = 0.0;
            dblTargetAvgMass            = 0.0;
            arrModification             = new SequenceModificationCollection();
            arrLinks                    = new SequenceLinkCollection();
            arrLocation                 = new DigestLocationCollection();
            strPredictedModification    = "";

            //
            // Version 1 additions
            //
            digestLocationName = "";
            arrPredictedModification = new ModificationCollection();
		}

		/// <summary>
		/// Builds a fresh instance and copies each value through the property setters. Strings pass
		/// through String.Copy. Each collection is replaced by the result of its own Clone, and the
		/// predicted-modification Clone result is cast back to ModificationCollection.
		/// </summary>
		public DigestInformation Clone()
		{
            DigestInformation objDigestInformation      = new DigestInformation();
            objDigestInformation.EnzymeName             = this.EnzymeName;
            objDigestInformation.TargetMass             = this.TargetMass;
            objDigestInformation.TargetAvgMass          = this.TargetAvgMass;
            objDigestInformation.Modifications          = this.Modifications.Clone();
            objDigestInformation.Links                  = this.Links.Clone();
            objDigestInformation.Locations              = this.Locations.Clone();
            objDigestInformation.PredictedModification  = this.PredictedModification;

            //
            // Version 1 additions
            //
            objDigestInformation.DigestLocationName = this.DigestLocationName;
            objDigestInformation.PredictedModificationCollection = (ModificationCollection)this.PredictedModificationCollection.Clone();

            return objDigestInformation;
		}

        #region ISerializable Members
        /// <summary>
        /// Writes the version, the seven version-0 fields and then digestLocationName.
        /// arrPredictedModification is not written; the deserializing constructor gives it a new
        /// empty collection. The "DigestInformation+" key prefix must match the one the constructor
        /// reads.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string key = "DigestInformation+";

            // version 0:
            info.AddValue(key + "m_version", m_version);
            info.AddValue(key + "strEnzymeName", strEnzymeName, typeof(string));
            info.AddValue(key + "dblTargetMass", dblTargetMass, typeof(double));
            info.AddValue(key + "dblTargetAvgMass", dblTargetAvgMass, typeof(double));
            info.AddValue(key + "arrModification", arrModification, typeof(SequenceModificationCollection));
            info.AddValue(key + "arrLinks", arrLinks, typeof(SequenceLinkCollection));
            info.AddValue(key + "arrLocation", arrLocation, typeof(DigestLocationCollection));
            info.AddValue(key + "strPredictedModification", strPredictedModification, typeof(string));

            //
            // Version 1:
            //
            info.AddValue(key + "digestLocationName", digestLocationName, typeof(string));
        }

        /// <summary>
        /// Reads cumulatively: the version-0 block applies to every accepted version, and the
        /// version-1 block only to version 1 and above. For example, data written as version 0
        /// loads seven fields and leaves digestLocationName at its null initializer. Version 1 also
        /// loads the name. Version 2 throws SerializationException before any field is read.
        /// </summary>
        protected DigestInformation(SerializationInfo info, StreamingContext context)
        {
            try
            {
                string key = "DigestInformation+";

                int version = info.GetInt32(key + "m_version");
                if (version > 1)
                {
                    throw new SerializationException("Unrecognized m_version for DigestInformation deserialization: " + version.ToString());
                }

                if (0 <= version)
                {
                    this.strEnzymeName = (string)info.GetValue(key + "strEnzymeName", typeof(string));
                    this.dblTargetMass = (double)info.GetValue(key + "dblTargetMass", typeof(double));
                    this.dblTargetAvgMass = (double)info.GetValue(key + "dblTargetAvgMass", typeof(double));
                    this.arrModification = (SequenceModificationCollection)info.GetValue(key + "arrModification", typeof(SequenceModificationCollection));
                    this.arrLinks = (SequenceLinkCollection)info.GetValue(key + "arrLinks", typeof(SequenceLinkCollection));
                    this.arrLocation = (DigestLocationCollection)info.GetValue(key + "arrLocation", typeof(DigestLocationCollection));
                    this.strPredictedModification = (string)info.GetValue(key + "strPredictedModification", typeof(string));

                }

                if (1 <= version)
                {
                    this.digestLocationName = (string)info.GetValue(key + "digestLocationName", typeof(string));
                }

                // Set after the version blocks because the stream never holds this collection.
                // Every deserialized instance ends up with an empty one.
                this.arrPredictedModification = new ModificationCollection();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Equals
        /// <summary>
        /// Returns false for null or for a different runtime type, then uses the typed comparison.
        /// </summary>
        public override bool Equals(object another)
        {
            if (another == null)
            {
                return false;
            }
            if (this.GetType() != another.GetType())
            {
                return false;
            }
            DigestInformation info = another as DigestInformation;
            return this.Equals(info);
        }

        /// <summary>
        /// Compares enzyme name, both masses, the predicted-modification string and the four
        /// collections through their Equals. The masses are compared exactly with ==, so values
        /// that differ only by rounding are unequal. DigestLocationName does not take part.
        /// </summary>
        public bool Equals(DigestInformation another)
        {
            if ((object)another == null)
            {
                return false;
            }
            return (strEnzymeName == another.strEnzymeName &&
                dblTargetMass == another.dblTargetMass &&
                dblTargetAvgMass == another.dblTargetAvgMass &&
                strPredictedModification == another.strPredictedModification &&
				arrModification.Equals(another.arrModification) &&
				arrLinks.Equals(another.arrLinks) && 
				arrLocation.Equals(another.arrLocation) && 
				arrPredictedModification.Equals(another.arrPredictedModification));
		}

        /// <summary>
        /// Two null references compare as equal; a null and a non-null reference compare as not
        /// equal.
        /// </summary>
        public static bool operator ==(DigestInformation loc1, DigestInformation loc2)
        {
            // The casts to object keep these null checks from calling this operator again.
            if ((object)loc1 == null)
            {
                return (object)loc2 == null;
            }
            if ((object)loc2 == null)
            {
                return false;
            }
            return loc1.Equals(loc2);
        }

        public static bool operator !=(DigestInformation loc1, DigestInformation loc2)
        {
            return !(loc1 == loc2);
        }
        #endregion

        #region Hashcode
        /// <summary>
        /// Adds the hash codes of the same eight members that Equals compares. The sum wraps on
        /// overflow. Every one of those members must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return strEnzymeName.GetHashCode() +
                   dblTargetMass.GetHashCode() +
                   dblTargetAvgMass.GetHashCode () +
                   strPredictedModification.GetHashCode() + 
				   arrModification.GetHashCode() + 
				   arrLinks.GetHashCode() + 
				   arrLocation.GetHashCode() +
            	   arrPredictedModification.GetHashCode ();                   
		}
        #endregion

        #region Properties
        public string EnzymeName
        {
            get
            {
                return strEnzymeName;
            }
            set
            {
				// String.Copy throws ArgumentNullException for null, so the enzyme name cannot be
				// set to null through this property.
				strEnzymeName = (String.Copy(value));
            }
        }

        public double TargetMass
        {
            get
            {
                return dblTargetMass;
            }
            set
            {
                dblTargetMass = value;
            }
        }

        public double TargetAvgMass
        {
            get
            {
                return dblTargetAvgMass;
            }
            set
            {
                dblTargetAvgMass = value;
            }
        }

		/// <summary>
		/// The collection setters store the caller's reference without copying, so both sides share
		/// one collection. Only Clone makes separate copies.
		/// </summary>
		public SequenceModificationCollection Modifications
        {
            get
            {
                return arrModification;
            }
            set
            {
                arrModification = value;
            }
        }

        /// <summary>
        /// Cloned by Clone and compared by Equals, but not serialized; after deserialization it is
        /// always empty.
        /// </summary>
        public ModificationCollection PredictedModificationCollection
        {
            get
            {
                return arrPredictedModification;
            }
            set
            {
                arrPredictedModification = value;
            }
        }

        public SequenceLinkCollection Links
        {
            get
            {
                return arrLinks;
            }
            set
            {
                arrLinks = value;
            }
        }

		public DigestLocationCollection Locations
        {
            get
            {
                return arrLocation;
            }
            set
            {
                arrLocation = value;
            }
        }

        public string PredictedModification
        {
            get
            {
                return strPredictedModification;
            }
            set
            {
				strPredictedModification = (String.Copy(value));
            }
        }

        /// <summary>
        /// Copied with string.Copy, so null throws ArgumentNullException. It is serialized from
        /// version 1 onward but is not used by Equals or GetHashCode.
        /// </summary>
        public string DigestLocationName
        {
            get
            {
                return this.digestLocationName;
            }
            set
            {
                this.digestLocationName = string.Copy(value);
            }
        }
		# endregion Properties


		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

        #region members
        //
        // Version 0
        //
        private string strEnzymeName = null;
        /// <summary>
        /// Field initializers run before any constructor body, including the deserializing one.
        /// Fields that are not read from the stream therefore keep these values.
        /// </summary>
        private double dblTargetMass = 0.0;
        private double dblTargetAvgMass = 0.0;
		private SequenceModificationCollection arrModification = null;
		private SequenceLinkCollection arrLinks = null;
        private DigestLocationCollection arrLocation = null;
        private string strPredictedModification = null;

        //
        // Version 1 additions
        //
        private string digestLocationName = null;
		private ModificationCollection arrPredictedModification = null;

        #endregion members
	}//end class DigestInformation

	/// <summary>
	/// Holds two sets of tolerance settings, one for MS and one for MS/MS, each made of a window
	/// value, a window type and a mass type. It also holds score contributions, a score threshold
	/// and a top-peak count. This class has no serialization and no Equals override.
	/// </summary>
	public class MatchParameters
	{
		/// <summary>
		/// Sets every field explicitly: both windows to 0 with ITEM_PPM and ITEM_MONO, all score
		/// values to 0 and UseTopPeak to 0.
		/// </summary>
		public MatchParameters()
		{
			dblWindow = 0.0;
			eWindowType = E_MASSWINDOWTYPE.ITEM_PPM;
			eMassType = E_MASSTYPE.ITEM_MONO;

			dblWindowMSMS = 0.0;
			eWindowTypeMSMS = E_MASSWINDOWTYPE.ITEM_PPM;
			eMassTypeMSMS = E_MASSTYPE.ITEM_MONO;
			dMSScoreContribution = 0.0;
			dMSMSScoreContribution = 0.0;
			dMSMSScoreMatchedIonContribution = 0.0;
			dMSMSScoreSPIContribution = 0.0;
			dMSMSScoreThreshold = 0.0;

			lUseTopPeak = 0;
		}		

		/// <summary>
		/// Sets only the MS window, window type and mass type. The MS/MS window type and mass type
		/// keep their enum zero values, which are not necessarily ITEM_PPM and ITEM_MONO. The MS/MS
		/// window, score values and UseTopPeak stay at 0.
		/// </summary>
		public MatchParameters(double dWindowTolerance, E_MASSWINDOWTYPE eWindowType, E_MASSTYPE eMassType)
		{
			dblWindow = dWindowTolerance;
			this.eWindowType = eWindowType;
			this.eMassType = eMassType;
		}

		/// <summary>
		/// Sets both the MS and MS/MS settings. The score contributions, threshold and UseTopPeak
		/// stay at 0.
		/// </summary>
		public MatchParameters(double dWindowTolerance, E_MASSWINDOWTYPE eWindowType, E_MASSTYPE eMassType,
								double dWindowToleranceMSMS, E_MASSWINDOWTYPE eWindowTypeMSMS, E_MASSTYPE eMassTypeMSMS )
		{
			dblWindow = dWindowTolerance;
			this.eWindowType = eWindowType;
			this.eMassType = eMassType;

			dblWindowMSMS = dWindowToleranceMSMS;
			this.eWindowTypeMSMS = eWindowTypeMSMS;
			this.eMassTypeMSMS = eMassTypeMSMS;
		}

		#region Properties
		public double Window
		{
			get
			{
				return dblWindow;
			}
			set
			{
				dblWindow = value;
			}
		}

		public E_MASSWINDOWTYPE WindowType
		{
			get
			{
				return eWindowType;
			}
			set
			{
				eWindowType = value;
			}
		}

		public E_MASSTYPE MassType
		{
			get
			{
				return eMassType;
			}
			set
			{
				eMassType = value;
			}
		}

		// MSMS
		public double WindowMSMS
		{
			get
			{
				return dblWindowMSMS;
			}
			set
			{
				dblWindowMSMS = value;
			}
		}

		public E_MASSWINDOWTYPE WindowTypeMSMS
		{
			get
			{
				return eWindowTypeMSMS;
			}
			set
			{
				eWindowTypeMSMS = value;
			}
		}

		public E_MASSTYPE MassTypeMSMS
		{
			get
			{
				return eMassTypeMSMS;
			}
			set
			{
				eMassTypeMSMS = value;
			}
		}

		public double MSMSScoreContribution
		{
			get 
			{ 
				return dMSMSScoreContribution;
			}
			set
			{
				dMSMSScoreContribution = value;
			}
		}

		public double MSScoreContribution
		{
			get 
			{ 
				return dMSScoreContribution;
			}
			set
			{
				dMSScoreContribution = value;
			}
		}
		
		public double MSMSScoreMatchedIonContribution
		{
			get 
			{ 
				return dMSMSScoreMatchedIonContribution;
			}
			set
			{
				dMSMSScoreMatchedIonContribution = value;
			}
		}

		public double MSMSScoreSPIContribution
		{
			get 
			{ 
				return dMSMSScoreSPIContribution;
			}
			set
			{
				dMSMSScoreSPIContribution = value;
			}
		}

		public double MSMSScoreThreshold
		{
			get 
			{ 
				return dMSMSScoreThreshold;
			}
			set
			{
				dMSMSScoreThreshold = value;
			}
		}

		/// <summary>
		/// A long stored without any range check; every constructor leaves it at 0 unless it is set
		/// here.
		/// </summary>
		public long UseTopPeak
		{
			get 
			{ 
				return lUseTopPeak;
			}
			set
			{
				lUseTopPeak = value;
			}
		}
		#endregion

		#region members
		// MS
		private double dblWindow;
		private E_MASSWINDOWTYPE eWindowType;
		private E_MASSTYPE eMassType;

		// MS/MS
		private double dblWindowMSMS;
		private E_MASSWINDOWTYPE eWindowTypeMSMS;
		private E_MASSTYPE eMassTypeMSMS;
		
		// scoring contribution
		private double dMSScoreContribution;
		private double dMSMSScoreContribution;
		private double dMSMSScoreMatchedIonContribution;
		private double dMSMSScoreSPIContribution;
		private double dMSMSScoreThreshold;

		// MC scoring contribution
		private long lUseTopPeak;
		#endregion

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class MatchParameters

	/// <summary>
	/// A typed list of DigestMatchInformation, without Clone and without Serializable. Its elements
	/// do not override Equals, so Remove and IndexOf find only the same instance, while Contains
	/// compares property values.
	/// </summary>
	public class DigestMatchInformationCollection : System.Collections.CollectionBase
	{
		public void Add(DigestMatchInformation objDigestMatchInformation)
		{
			List.Add(objDigestMatchInformation);
		}

		public void Remove(DigestMatchInformation objDigestMatchInformation)
		{
			List.Remove(objDigestMatchInformation);
		}

		public void RemoveAtIndex(int index)
		{
			// Indexes outside 0 through Count-1 are ignored. For example, with Count 2, index 2
			// does nothing and index 1 removes the last element.
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.RemoveAt(index);
			}
		}

		public DigestMatchInformation this[int Index]
		{
			get 
			{ 
				return (DigestMatchInformation)List[Index];
			}
			set 
			{
				List[Index] = value;
			}
		}

		public void Insert(int index, DigestMatchInformation objDigestMatchInformation)
		{
			// The same range rule as RemoveAtIndex, so this can neither append nor insert into an
			// empty list.
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.Insert(index, objDigestMatchInformation);
			}
		}

		/// <summary>
		/// Compares thirteen properties of each stored element with the argument, including
		/// locations and enzyme name, and stops at the first full match. Equals is called on the
		/// stored element's values, so its enzyme name, predicted-modification string and
		/// collections must be non-null.
		/// </summary>
		public bool Contains(DigestMatchInformation objDigestMatchInformation)
		{
			bool isContained = false;

			foreach (DigestMatchInformation objTempDigestMatchInformation in this)
			{
				if (objTempDigestMatchInformation.RetentionTime.Equals(objDigestMatchInformation.RetentionTime) &&
					objTempDigestMatchInformation.RetentionTimePeakWidth.Equals(objDigestMatchInformation.RetentionTimePeakWidth) &&
					objTempDigestMatchInformation.MeasuredMass.Equals(objDigestMatchInformation.MeasuredMass) &&
					objTempDigestMatchInformation.AreaAbundance.Equals(objDigestMatchInformation.AreaAbundance) &&
					objTempDigestMatchInformation.TheoreticalMass.Equals(objDigestMatchInformation.TheoreticalMass) &&
					objTempDigestMatchInformation.DeltaPPM.Equals(objDigestMatchInformation.DeltaPPM) &&
					objTempDigestMatchInformation.EnzymeName.Equals(objDigestMatchInformation.EnzymeName) &&
					objTempDigestMatchInformation.Description.Equals(objDigestMatchInformation.Description) &&
					objTempDigestMatchInformation.PredictedModification.Equals(objDigestMatchInformation.PredictedModification) &&
					objTempDigestMatchInformation.Locations.Equals(objDigestMatchInformation.Locations) &&
					objTempDigestMatchInformation.Modifications.Equals(objDigestMatchInformation.Modifications) &&
					objTempDigestMatchInformation.PredictedModificationCollection.Equals(objDigestMatchInformation.PredictedModificationCollection) &&
					objTempDigestMatchInformation.Links.Equals(objDigestMatchInformation.Links))
				{
					isContained = true;
					break;
				}
			}
			return isContained;
		}

		public int IndexOf(DigestMatchInformation objDigestMatchInformation)
		{
			// Matches by reference, because DigestMatchInformation does not override Equals; an
			// equal-valued copy returns -1.
			return List.IndexOf(objDigestMatchInformation);
		}

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class DigestMatchInformationCollection

	/// <summary>
	/// The base class for a measured match result. It holds retention data, measured and
	/// theoretical masses, area, isotope clusters, modification and link collections, and lists of
	/// MS/MS spectra and their scoring details. The derived classes add the location collection for
	/// their kind of subsequence.
	/// </summary>
	public class ProteinPeptideMatchInformation
	{
		/// <summary>
		/// Isotope clusters start as null. Every collection and string starts empty. Description
		/// starts at the enum zero value.
		/// </summary>
		public ProteinPeptideMatchInformation()
		{
			dblRetentionTime			= 0.0;
			dblRetentionTimePeakWidth	= 0.0;
			dblMeasuredMass				= 0.0;
			dblArea						= 0.0;
			isotopeClusters				= null;
			dblTheoreticalMass			= 0.0;
			dblDeltaPPM					= 0.0;
			arrModification				= new SequenceModificationCollection();
			arrLinks					= new SequenceLinkCollection();
			enumDescription				= 0;
			strPredictedModification	= "";
			arrPredictedModification	= new SequenceModificationCollection();
		}	

		#region Properties
		/// <summary>
		/// A list of MS/MS-dependent IMassSpectrum objects that correspond to
		/// the spectra captured by Agilent instruments.
		/// </summary>
		public List<IMassSpectrum> cpdMSMSSpectra
		{
			get { return m_cpdMsMsSpectra; }
			set { m_cpdMsMsSpectra = value; }
		}

		/// <summary>
		/// Storage bin for the MS/MS-dependent MS/MS fragmentation scoring information.
		/// </summary>
		public List<IBioMatchMsMsDetails> BioMatchMsMsDetails
		{
			get { return m_bioMatchMsMsDetails; }
			set { m_bioMatchMsMsDetails = value; }
		}

		public double RetentionTime
		{
			get
			{
				return dblRetentionTime;
			}
			set
			{
				dblRetentionTime = value;
			}
		}

		public double RetentionTimePeakWidth
		{
			get
			{
				return dblRetentionTimePeakWidth;
			}
			set
			{
				dblRetentionTimePeakWidth = value;
			}
		}

		public double MeasuredMass
		{
			get
			{
				return dblMeasuredMass;
			}
			set
			{
				dblMeasuredMass = value;
			}
		}

		public double AreaAbundance
		{
			get
			{
				return dblArea;
			}
			set
			{
				dblArea = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself. The setter copies the elements into a new
		/// array, so later element changes in the caller's array are not seen here. Because the
		/// setter reads value.Length, passing null throws NullReferenceException, so the property
		/// cannot be reset to null.
		/// </summary>
		public CompIsotopeClusterInfo[] IsotopeClusters
		{
			get
			{
				return isotopeClusters;
			}
			set
			{
				isotopeClusters = new CompIsotopeClusterInfo[value.Length];
				Array.Copy (value, isotopeClusters, value.Length);
			}
		}

		public double TheoreticalMass
		{
			get
			{
				return dblTheoreticalMass;
			}
			set
			{
				dblTheoreticalMass = value;
			}
		}

		public double DeltaPPM
		{
			get
			{
				return dblDeltaPPM;
			}
			set
			{
				dblDeltaPPM = value;
			}
		}

		public SequenceModificationCollection Modifications
		{
			get
			{
				return arrModification;
			}
			set
			{
				arrModification = value;
			}
		}

		/// <summary>
		/// Typed as SequenceModificationCollection here, unlike the same-named DigestInformation
		/// property, which is a ModificationCollection.
		/// </summary>
		public SequenceModificationCollection PredictedModificationCollection
		{
			get
			{
				return arrPredictedModification;
			}
			set
			{
				arrPredictedModification = value;
			}
		}
		
		public SequenceLinkCollection Links
		{
			get
			{
				return arrLinks;
			}
			set
			{
				arrLinks = value;
			}
		}

		public E_MATCH_MASS_SETS Description
		{
			get
			{
				return enumDescription;
			}
			set
			{
				enumDescription = value;
			}
		}

		public string PredictedModification
		{
			get
			{
				return strPredictedModification;
			}
			set
			{
				// String.Copy throws ArgumentNullException for null, so this value cannot be set
				// to null through the property.
				strPredictedModification = (String.Copy(value));
			}
		}

		#region members
		/// <summary>Backing field for the cpdMSMSSpectra property.</summary>
		private List<IMassSpectrum> m_cpdMsMsSpectra = new List<IMassSpectrum>();

		/// <summary>Backing field for the BioMatchMsMsDetails property.</summary>
		private List<IBioMatchMsMsDetails> m_bioMatchMsMsDetails = new List<IBioMatchMsMsDetails>();

		// when regarded as a result for BioMatch...
		private double   dblRetentionTime			= 0.0;
		private double   dblRetentionTimePeakWidth	= 0.0;
		private double   dblMeasuredMass			= 0.0;
		private double   dblArea					= 0.0;
		private CompIsotopeClusterInfo[] isotopeClusters				= null;
		private double   dblTheoreticalMass			= 0.0;
		private double   dblDeltaPPM				= 0.0;
		private SequenceModificationCollection arrModification				= null;
		private SequenceLinkCollection arrLinks					= null;
		private E_MATCH_MASS_SETS enumDescription				= 0;
		private string strPredictedModification	= null;
		private SequenceModificationCollection arrPredictedModification	= null;

		#endregion members
		#endregion Properties


		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class ProteinPeptideMatchInformation

	/// <summary>
	/// A match result for a digested subsequence. The base constructor runs first, then this one
	/// adds an empty location collection and an empty enzyme name.
	/// </summary>
	public class DigestMatchInformation : ProteinPeptideMatchInformation
	{
		public DigestMatchInformation()
		{
			arrLocation				= new DigestLocationCollection();
			strEnzymeName			= "";
		}	

		#region Properties

		public DigestLocationCollection Locations
		{
			get
			{
				return arrLocation;
			}
			set
			{
				// Stores the caller's collection reference without copying it.
				arrLocation = value;
			}
		}

		public string EnzymeName
		{
			get
			{
				return strEnzymeName;
			}
			set
			{
				strEnzymeName = (String.Copy(value));
			}
		}

		#region members
		private DigestLocationCollection arrLocation				= null;

		private string   strEnzymeName				= null;
		#endregion members
		#endregion Properties


		/// <summary>
		/// Named ts1 so that it does not hide the protected static ts inherited from the base
		/// class.
		/// </summary>
		protected static TraceSwitch ts1 = new TraceSwitch("PeptideServer", "");
	}// end class DigestMatchInformation

	/// <summary>
	/// Holds base-typed match results, so digest and synthetic matches can share one list. Remove
	/// and IndexOf match by reference, because the element types do not override Equals.
	/// </summary>
	public class ProteinPeptideMatchInformationCollection : System.Collections.CollectionBase
	{
		public void Add(ProteinPeptideMatchInformation objSyntheticMatchInformation)
		{
			List.Add(objSyntheticMatchInformation);
		}

		public void Remove(ProteinPeptideMatchInformation objSyntheticMatchInformation)
		{
			List.Remove(objSyntheticMatchInformation);
		}

		public void RemoveAtIndex(int index)
		{
			// Out-of-range indexes are ignored; for example, with Count 0, every index does
			// nothing.
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.RemoveAt(index);
			}
		}

		public ProteinPeptideMatchInformation this[int Index]
		{
			get 
			{ 
				return (ProteinPeptideMatchInformation)List[Index];
			}
			set 
			{
				List[Index] = value;
			}
		}

		public void Insert(int index, ProteinPeptideMatchInformation objSyntheticMatchInformation)
		{
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.Insert(index, objSyntheticMatchInformation);
			}
		}

		/// <summary>
		/// Compares the eleven base-class properties and stops at the first full match. Locations
		/// held by derived types are not compared, so a digest and a synthetic match with equal
		/// base values count as contained.
		/// </summary>
		public bool Contains(ProteinPeptideMatchInformation objSyntheticMatchInformation)
		{
			bool isContained = false;

			foreach (ProteinPeptideMatchInformation objTempSyntheticMatchInformation in this)
			{
				if (objTempSyntheticMatchInformation.AreaAbundance.Equals(objSyntheticMatchInformation.AreaAbundance) &&
					objTempSyntheticMatchInformation.DeltaPPM.Equals(objSyntheticMatchInformation.DeltaPPM) &&
					objTempSyntheticMatchInformation.Description.Equals(objSyntheticMatchInformation.Description) &&
					objTempSyntheticMatchInformation.Links.Equals(objSyntheticMatchInformation.Links) &&
					objTempSyntheticMatchInformation.MeasuredMass.Equals(objSyntheticMatchInformation.MeasuredMass) &&
					objTempSyntheticMatchInformation.Modifications.Equals(objSyntheticMatchInformation.Modifications) &&
					objTempSyntheticMatchInformation.PredictedModificationCollection.Equals(objSyntheticMatchInformation.PredictedModificationCollection) &&
					objTempSyntheticMatchInformation.PredictedModification.Equals(objSyntheticMatchInformation.PredictedModification) &&
					objTempSyntheticMatchInformation.RetentionTime.Equals(objSyntheticMatchInformation.RetentionTime) &&
					objTempSyntheticMatchInformation.RetentionTimePeakWidth.Equals(objSyntheticMatchInformation.RetentionTimePeakWidth) &&
					objTempSyntheticMatchInformation.TheoreticalMass.Equals(objSyntheticMatchInformation.TheoreticalMass))
				{
					isContained = true;
					break;
				}
			}
			return isContained;
		}

		public int IndexOf(ProteinPeptideMatchInformation objSyntheticMatchInformation)
		{
			return List.IndexOf(objSyntheticMatchInformation);
		}

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class ProteinPeptideMatchInformationCollection

	/// <summary>
	/// A typed list of SyntheticMatchInformation with the same range-guarded RemoveAtIndex and
	/// Insert as the other lists. It has no Clone and no serialization.
	/// </summary>
	public class SyntheticMatchInformationCollection : System.Collections.CollectionBase
	{
		public void Add(SyntheticMatchInformation objSyntheticMatchInformation)
		{
			List.Add(objSyntheticMatchInformation);
		}

		public void Remove(SyntheticMatchInformation objSyntheticMatchInformation)
		{
			List.Remove(objSyntheticMatchInformation);
		}

		public void RemoveAtIndex(int index)
		{
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.RemoveAt(index);
			}
		}

		public SyntheticMatchInformation this[int Index]
		{
			get 
			{ 
				return (SyntheticMatchInformation)List[Index];
			}
			set 
			{
				List[Index] = value;
			}
		}

		public void Insert(int index, SyntheticMatchInformation objSyntheticMatchInformation)
		{
			if(index > (Count - 1) || index < 0)
			{
				return;
			}
			else
			{
				List.Insert(index, objSyntheticMatchInformation);
			}
		}

		/// <summary>
		/// Compares twelve properties, the eleven base-class ones plus SyntheticLocations, and
		/// stops at the first full match.
		/// </summary>
		public bool Contains(SyntheticMatchInformation objSyntheticMatchInformation)
		{
			bool isContained = false;

			foreach (SyntheticMatchInformation objTempSyntheticMatchInformation in this)
			{
				if (objTempSyntheticMatchInformation.AreaAbundance.Equals(objSyntheticMatchInformation.AreaAbundance) &&
					objTempSyntheticMatchInformation.DeltaPPM.Equals(objSyntheticMatchInformation.DeltaPPM) &&
					objTempSyntheticMatchInformation.Description.Equals(objSyntheticMatchInformation.Description) &&
					objTempSyntheticMatchInformation.Links.Equals(objSyntheticMatchInformation.Links) &&
					objTempSyntheticMatchInformation.MeasuredMass.Equals(objSyntheticMatchInformation.MeasuredMass) &&
					objTempSyntheticMatchInformation.Modifications.Equals(objSyntheticMatchInformation.Modifications) &&
					objTempSyntheticMatchInformation.PredictedModificationCollection.Equals(objSyntheticMatchInformation.PredictedModificationCollection) &&
					objTempSyntheticMatchInformation.PredictedModification.Equals(objSyntheticMatchInformation.PredictedModification) &&
					objTempSyntheticMatchInformation.SyntheticLocations.Equals(objSyntheticMatchInformation.SyntheticLocations) &&
					objTempSyntheticMatchInformation.RetentionTime.Equals(objSyntheticMatchInformation.RetentionTime) &&
					objTempSyntheticMatchInformation.RetentionTimePeakWidth.Equals(objSyntheticMatchInformation.RetentionTimePeakWidth) &&
					objTempSyntheticMatchInformation.TheoreticalMass.Equals(objSyntheticMatchInformation.TheoreticalMass))
				{
					isContained = true;
					break;
				}
			}
			return isContained;
		}

		public int IndexOf(SyntheticMatchInformation objSyntheticMatchInformation)
		{
			// Matches by reference only, because SyntheticMatchInformation does not override
			// Equals.
			return List.IndexOf(objSyntheticMatchInformation);
		}

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class SyntheticMatchInformationCollection

	/// <summary>
	/// A match result whose locations are a SyntheticLocationCollection rather than the digest
	/// location collection. The base constructor runs before this one sets the empty collection.
	/// </summary>
	public class SyntheticMatchInformation : ProteinPeptideMatchInformation
	{
		public SyntheticMatchInformation()
		{
			arrSyntheticLocation				= new SyntheticLocationCollection();
		}	

		#region Properties

		public SyntheticLocationCollection SyntheticLocations
		{
			get
			{
				return arrSyntheticLocation;
			}
			set
			{
				arrSyntheticLocation = value;
			}
		}

		#region members
		private SyntheticLocationCollection arrSyntheticLocation		= null;
		#endregion members
		#endregion Properties


		/// <summary>
		/// Named ts1 so that it does not hide the inherited protected static ts.
		/// </summary>
		protected static TraceSwitch ts1 = new TraceSwitch("PeptideServer", "");
	}// end class SyntheticMatchInformation

	/// <summary>
	/// Pairs a chain name with a subsequence, without positions, missed cleavages, serialization or
	/// an Equals override. The two-argument constructor assigns directly and accepts null, while
	/// the setters copy with String.Copy and reject null.
	/// </summary>
	public class SyntheticSeqLocation
	{
		public SyntheticSeqLocation()
		{
			strChainName				= "";
			strSubsequence				= "";
		}

		public SyntheticSeqLocation(string szName, string szSubSeq)
		{
			strChainName				= szName;
			strSubsequence				= szSubSeq;
		}

		#region Properties
		public string ChainName
		{
			get
			{
				return strChainName;
			}
			set
			{
				strChainName = (String.Copy(value));
			}
		}
		
		public string SubSequence
		{
			get
			{
				return strSubsequence;
			}
			set
			{
				strSubsequence = (String.Copy(value));
			}
		}
		#endregion Properties

		#region members
		private string strChainName;
		private string strSubsequence;
		#endregion members

		protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
	}// end class SyntheticSeqLocation
}// end namespace Agilent.ProteinTools.DataDictionary_Sequence
