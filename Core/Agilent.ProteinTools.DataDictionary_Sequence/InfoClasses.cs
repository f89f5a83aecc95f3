/*
 * Holds plain data classes for synthetic match details, precursor ions and fragment ions, each
 * paired with a typed wrapper over CollectionBase. Constructors start every string at empty and
 * every collection at a new instance. String setters go through string.Copy, which throws
 * ArgumentNullException on null, so string properties stay non-null. The wrappers' Contains
 * methods compare field by field, whereas IndexOf and Remove use the stored objects' Equals, which
 * these classes don't override, so those match only the same instance. FragmentIonInfoDetails
 * doubles as the comparer its collection uses to sort by m/z.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.ProteinTools.DataDictionary_Sequence 
{
	#region SyntheticLocationCollection
	/// <summary>
	/// Type-safe collection of SyntheticSeqLocation objects.
	/// </summary>
	public class SyntheticLocationCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// Trace switches are configured by display name, so every class here declaring
		/// "PeptideServer" shares one setting; FragmentIonInformation and FragmentIonInfoDetails
		/// use names of their own.
		/// </summary>
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( SyntheticSeqLocation objSyntheticSeqLocation)
		{
			// CollectionBase runs OnValidate before adding, which rejects null with
			// ArgumentNullException.
			List.Add(objSyntheticSeqLocation);
		}

        //<summary>
        //This method remove an item from the collection
        //</summary>
        //<param name="index" type="int"></param>
		public void Remove(int index)
		{
			// Check to see if there is a SyntheticSeqLocation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Reached only for 0 <= index < Count; an index such as 3 on a two-item list, or
				// -1, is ignored without an exception.
				List.RemoveAt(index);
			}
		}
		
		public SyntheticSeqLocation this[int Index]  
		{
			get  
			{
				// Unlike Remove(int), this throws ArgumentOutOfRangeException for an index outside
				// 0..Count-1.
				return((SyntheticSeqLocation)List[Index]);
			}
			set  
			{
				// Replaces the item in place; CollectionBase also rejects null here and throws for
				// an out-of-range index.
				List[Index] = value;
			}
		}
	}
	#endregion
	
	#region SyntheticInformation

	/// <summary>
	/// Groups two theoretical masses, the locations, modifications, links and predicted
	/// modifications behind them, and a match-set label in Description. Collection properties give
	/// out and accept references, so editing the returned Modifications edits this object, and
	/// assigning null makes later reads null.
	/// </summary>
	public class SyntheticInformation 
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");
		
		private double									dblTheoreticalMass;

		private double									dblTheoreticalAvgMass;

		private SyntheticLocationCollection				arrSyntheticLocation;

		private SequenceModificationCollection			arrModification;
		
        //New changes for multiple linked regions
		private SequenceLinkCollection					arrLinks;

		private Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS		enumDescription;
		
		private string									strPredictedModification;

        private ModificationCollection					arrPredictedModification;

		public SyntheticInformation()
		{
			dblTheoreticalMass			= 0;
			dblTheoreticalAvgMass		= 0;
			arrSyntheticLocation		= new SyntheticLocationCollection();
			arrModification				= new SequenceModificationCollection();
			arrLinks					= new SequenceLinkCollection();

			// New instances carry the MKDB match set until a caller sets Description.
			enumDescription				= E_MATCH_MASS_SETS.MKDB;
			// Starts empty rather than null so Contains can call Equals on it.
			strPredictedModification	= "";

            arrPredictedModification	= new ModificationCollection();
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
		
		public double TheoreticalAvgMass
		{
			get
			{
				return dblTheoreticalAvgMass;
			}
			set
			{
				dblTheoreticalAvgMass = value;
			}
		}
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

		public Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS Description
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

		/// <summary>
        /// Gets and sets the studed modifcation used to calculate the theoretical mass
        /// </summary>
		public string PredictedModification
		{
			get
			{
				return strPredictedModification;
			}
			set
			{
				// Null can't clear this property, because string.Copy throws
				// ArgumentNullException; assign an empty string instead.
				strPredictedModification = string.Copy(value);
			}
        }
    }
	#endregion
	
	#region SyntheticInformationCollection

	public class SyntheticInformationCollection : System.Collections.CollectionBase
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( SyntheticInformation objSyntheticInformation)
		{
			List.Add(objSyntheticInformation);
		}
		public void Remove( SyntheticInformation objSyntheticInformation)
		{
			// Removes the first item equal under Object.Equals, which for this class means the
			// same instance; CollectionBase throws ArgumentException when it is absent.
			List.Remove(objSyntheticInformation);

		}

		// This method removes an item from the collection based on its index
		public void RemoveAtIndex(int index)
		{
			// Check to see if there is a SyntheticInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Out-of-range indexes are ignored, as in the other RemoveAtIndex methods.
				List.RemoveAt(index);
			}
		}

		public SyntheticInformation this[int Index] 
		{
			get 
			{
				return((SyntheticInformation)List[Index]);
			}
			set  
			{
				List[Index] = value;
			}
		}
		public void Insert(int index, SyntheticInformation objSyntheticInformation)
		{
			// Check to see if there is a SyntheticInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Only indexes of existing items pass the check, so the new item goes before the
				// item now at index. An index equal to Count is ignored instead of appending, and
				// Insert(0, x) on an empty collection adds nothing.
				List.Insert(index, objSyntheticInformation);
			}
		}

		/// <summary>
		/// Matches by value across all eight properties. Contains can therefore be true while
		/// IndexOf returns -1 for a distinct but equal object. Strings and doubles compare exactly,
		/// so 299.1 differs from 299.1000001. Each collection property uses its own type's Equals,
		/// which for SyntheticLocationCollection is reference identity. An empty collection returns
		/// false; a null argument throws once there is an item to compare.
		/// </summary>
		public bool Contains(SyntheticInformation objSyntheticInformation)
		{
			bool bMatched = false;

			foreach(SyntheticInformation objSyntheticInformation1 in this)
			{
				if((objSyntheticInformation1.Description.Equals(objSyntheticInformation.Description))
					&&(objSyntheticInformation1.Links.Equals(objSyntheticInformation.Links))
					&&(objSyntheticInformation1.Modifications.Equals(objSyntheticInformation.Modifications))
					&&(objSyntheticInformation1.PredictedModificationCollection.Equals(objSyntheticInformation.PredictedModificationCollection))
					&&(objSyntheticInformation1.PredictedModification.Equals(objSyntheticInformation.PredictedModification))
					&&(objSyntheticInformation1.SyntheticLocations.Equals(objSyntheticInformation.SyntheticLocations))
					&&(objSyntheticInformation1.TheoreticalAvgMass.Equals(objSyntheticInformation.TheoreticalAvgMass))
					&&(objSyntheticInformation1.TheoreticalMass.Equals(objSyntheticInformation.TheoreticalMass)))
				{
					bMatched = true;
					// Stops at the first match; later equal items don't change the result.
					break;
				}
			}
			return(bMatched);
		}
		public int IndexOf(SyntheticInformation objSyntheticInformation)
		{
			// Uses Object.Equals, which is reference identity here, not the field comparison in
			// Contains.
			return(List.IndexOf(objSyntheticInformation));
		}
	}
	#endregion

	#region MatchSetCollection

	/// <summary>
	/// Holds boxed E_MATCH_MASS_SETS values, so Contains and Remove compare by enum value and
	/// duplicates are allowed. Remove drops only the first occurrence and throws ArgumentException
	/// when the value is absent.
	/// </summary>
	public class MatchSetCollection : System.Collections.CollectionBase 
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS objMatchSet)
		{
			List.Add(objMatchSet);
		}
		
		public void Remove( Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS objMatchSet)
		{
			List.Remove(objMatchSet);
		}
		
		public Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS this[int Index]  
		{
			get  
			{
				// Unboxes back to the enum; throws ArgumentOutOfRangeException outside 0..Count-1.
				return((Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS)List[Index]);
			}
			set  
			{
				List[Index] = value;
			}
		}
		public bool Contains(Agilent.MassSpectrometry.DataAnalysis.E_MATCH_MASS_SETS objMatchSet)
		{
			return(List.Contains(objMatchSet));
		}
	}
	#endregion
	
	#region FragmentIonInformation

	/// <summary>
	/// Summary description for FragmentIonInformation.
	/// </summary>
	public class FragmentIonInformation 
	{
        protected static System.Diagnostics.TraceSwitch ts = new TraceSwitch("PeptideServer-FragmentIonInformation", "");

		private PrecursorIonInformation					precursorIonInfo;

		private string									strFragmentIonName;

		private string									strFragmentIonSequence;

		private double									dblFragmentIonMass;

		private string									strAAonNTerm;

		private string									strAAonCTerm;

		private FragmentIonInfoDetailsCollection		arrFragmentIonDetails;

		/// <summary>
		/// Standard constructor
		/// </summary>
		public FragmentIonInformation()
		{
			// Each fragment starts with its own empty precursor, so precursorIon stays non-null
			// until a caller assigns null, a case PrecursorEqual handles.
			precursorIonInfo = new PrecursorIonInformation();
			strFragmentIonName = "";
			strFragmentIonSequence = "";
			dblFragmentIonMass = 0;
			strAAonNTerm = "";
			strAAonCTerm = "";
			arrFragmentIonDetails = new FragmentIonInfoDetailsCollection();
		}
		
		/// <summary>
		/// Returns the stored reference; fragments share one precursor when the same instance is
		/// assigned to each.
		/// </summary>
		public PrecursorIonInformation precursorIon
		{
			get
			{
				return precursorIonInfo;
			}
			set
			{
				precursorIonInfo = value;
			}
		}
		
		public string FragmentIonName
		{
			get
			{
				return strFragmentIonName;
			}
			set
			{
				strFragmentIonName = string.Copy(value);
			}
		}
		public string FragmentIonSequence
		{
			get
			{
				return strFragmentIonSequence;
			}
			set
			{
				strFragmentIonSequence  = string.Copy(value);
			}
		}
		public double FragmentIonMass
		{
			get
			{
				return dblFragmentIonMass;
			}
			set
			{
				dblFragmentIonMass = value;
			}
		}
		public string AAonNTerm
		{
			get
			{
				return strAAonNTerm;
			}
			set
			{
				strAAonNTerm = string.Copy(value);
			}
		}
		
		public string AAonCTerm
		{
			get
			{
				return strAAonCTerm;
			}
			set
			{
				strAAonCTerm  = string.Copy(value);
			}
		}

		public FragmentIonInfoDetailsCollection FragmentIonDetails
		{
			get
			{
				return arrFragmentIonDetails;
			}
			set
			{
				// Stores the caller's collection by reference, so later edits to it show up here.
				arrFragmentIonDetails = value;
			}
		}
	}
	#endregion
	
	#region FragmentIonInformationCollection

	/// <summary>
	/// Summary description for FragmentIonInformationCollection.
	/// </summary>
	public class FragmentIonInformationCollection : System.Collections.CollectionBase
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( FragmentIonInformation objFragmentIonInformation)
		{
			List.Add(objFragmentIonInformation);
		}
		public void Remove( FragmentIonInformation objFragmentIonInformation)
		{
			List.Remove(objFragmentIonInformation);

		}

		// This method removes an item from the collection based on its index
		public void RemoveAtIndex(int index)
		{
			// Check to see if there is a FragmentIonInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Out-of-range indexes are ignored rather than throwing.
				List.RemoveAt(index);
			}
		}

		public FragmentIonInformation this[int Index] 
		{
			get 
			{
				return((FragmentIonInformation)List[Index]);
			}
			set  
			{
				List[Index] = value;
			}
		}
		public void Insert(int index, FragmentIonInformation objFragmentIonInformation)
		{
			// Check to see if there is a FragmentIonInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Same rule as the other Insert methods: an index equal to Count, including 0 on
				// an empty collection, adds nothing.
				List.Insert(index, objFragmentIonInformation);
			}
		}

		/// <summary>
		/// Compares more deeply than the other wrappers: details go item by item through
		/// DetailsEqual and the precursor field by field through PrecursorEqual. Two separately
		/// built fragments with the same data therefore match. A null argument throws only when the
		/// collection is non-empty.
		/// </summary>
		public bool Contains(FragmentIonInformation objFragmentIonInformation)
		{
			bool bMatched = false;

			foreach(FragmentIonInformation objFragmentIonInformation1 in this)
			{
				if((objFragmentIonInformation1.AAonCTerm.Equals(objFragmentIonInformation.AAonCTerm))
					&&(objFragmentIonInformation1.AAonNTerm.Equals(objFragmentIonInformation.AAonNTerm))
					&&(DetailsEqual(objFragmentIonInformation1.FragmentIonDetails, objFragmentIonInformation.FragmentIonDetails))
					&&(objFragmentIonInformation1.FragmentIonMass.Equals(objFragmentIonInformation.FragmentIonMass))
					&&(objFragmentIonInformation1.FragmentIonName.Equals(objFragmentIonInformation.FragmentIonName))
					&&(objFragmentIonInformation1.FragmentIonSequence.Equals(objFragmentIonInformation.FragmentIonSequence))
					&&(PrecursorEqual(objFragmentIonInformation1.precursorIon, objFragmentIonInformation.precursorIon)))
				{
					bMatched = true;
					break;
				}
			}
			return(bMatched);
		}
		/// <summary>
		/// Order-sensitive: [m/z 100, m/z 200] and [m/z 200, m/z 100] compare unequal, so call Sort
		/// on both first if order shouldn't count. The same instance, or both null, gives true; one
		/// null or a count difference gives false.
		/// </summary>
		private static bool DetailsEqual(FragmentIonInfoDetailsCollection a, FragmentIonInfoDetailsCollection b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a == null || b == null || a.Count != b.Count) return false;
			for (int i = 0; i < a.Count; i++)
			{
				FragmentIonInfoDetails d1 = a[i];
				FragmentIonInfoDetails d2 = b[i];
				// Skips entries that are the same object, which also covers both being null.
				if (ReferenceEquals(d1, d2)) continue;
				if (d1 == null || d2 == null) return false;
				// Comments, m/z and charge must match exactly; double.Equals treats two NaN values
				// as equal, unlike ==.
				if (!(d1.Comments.Equals(d2.Comments)
					&& d1.FragmentIonMZ.Equals(d2.FragmentIonMZ)
					&& d1.FragmentIonZ.Equals(d2.FragmentIonZ))) return false;
			}
			return true;
		}

		/// <summary>
		/// Compares the five precursor fields exactly, with the same null handling as DetailsEqual.
		/// </summary>
		private static bool PrecursorEqual(PrecursorIonInformation a, PrecursorIonInformation b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a == null || b == null) return false;
			return a.PrecursorMonoMass.Equals(b.PrecursorMonoMass)
				&& a.PrecursorMZ.Equals(b.PrecursorMZ)
				&& a.PrecursorZ.Equals(b.PrecursorZ)
				&& a.Sequence.Equals(b.Sequence)
				&& a.SequenceName.Equals(b.SequenceName);
		}

		public int IndexOf(FragmentIonInformation objFragmentIonInformation)
		{
			// Needs the same instance; a field-equal copy gives -1.
			return(List.IndexOf(objFragmentIonInformation));
		}
	}
	#endregion
	
	#region PrecursorIonInformation
	/// <summary>
	/// Summary description for PrecursorIonInformation.
	/// </summary>
	public class PrecursorIonInformation
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		#region PrecursorIonInformation (CTOR)

		/// <summary>
		/// Standard constructor
		/// </summary>
		public PrecursorIonInformation()
		{
			// Every field starts at empty or zero, so any two fresh precursors, with charge 0,
			// compare equal in Contains and PrecursorEqual.
			strSequenceName = "";
			strSequence = "";
			intPrecursorZ = 0;
			dblPrecursorMZ = 0;
			dblPrecursorMonoMass = 0;
		}
		#endregion
		
        #region private: 

		private string	strSequenceName;

		private string	strSequence;

		private int		intPrecursorZ;

		private double	dblPrecursorMZ;

		private double	dblPrecursorMonoMass;
        #endregion

        #region public: 

        /// <summary>
		/// This method gets and sets the SequenceName property.
		/// </summary>
		public string SequenceName
		{
			get
			{
				return strSequenceName;
			}
			set
			{
				strSequenceName = string.Copy(value);
			}
		}

		/// <summary>
		/// This method gets and sets the Sequence property.
		/// </summary>
		public string Sequence
		{
			get
			{
				return strSequence;
			}
			set
			{
				strSequence = string.Copy(value);
			}
		}

		/// <summary>
		/// This method gets and sets the PrecursorZ property.
		/// </summary>
		public int PrecursorZ
		{
			get
			{
				return intPrecursorZ;
			}
			set
			{
				intPrecursorZ = value;
			}
		}

		/// <summary>
		/// This method gets and sets the PrecursorMZ property.
		/// </summary>
		public double PrecursorMZ
		{
			get
			{
				return dblPrecursorMZ;
			}
			set
			{
				dblPrecursorMZ = value;
			}
		}

		/// <summary>
		/// This method gets and sets the PrecursorMonoMass property.
		/// </summary>
		public double PrecursorMonoMass
		{
			get
			{
				return dblPrecursorMonoMass;
			}
			set
			{
				dblPrecursorMonoMass = value;
			}
		}
        #endregion
    }
	#endregion

	#region PrecursorIonInformationCollection

	/// <summary>
	/// Summary description for PrecursorIonInformationCollection.
	/// </summary>
	public class PrecursorIonInformationCollection : System.Collections.CollectionBase
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( PrecursorIonInformation objPrecursorIonInformation)
		{
			List.Add(objPrecursorIonInformation);
		}
		public void Remove( PrecursorIonInformation objPrecursorIonInformation)
		{
			List.Remove(objPrecursorIonInformation);

		}

		// This method removes an item from the collection based on its index
		public void RemoveAtIndex(int index)
		{
			// Check to see if there is a PrecursorIonInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Out-of-range indexes are ignored rather than throwing.
				List.RemoveAt(index);
			}
		}

		public PrecursorIonInformation this[int Index] 
		{
			get 
			{
				return((PrecursorIonInformation)List[Index]);
			}
			set  
			{
				List[Index] = value;
			}
		}
		public void Insert(int index, PrecursorIonInformation objPrecursorIonInformation)
		{
			// Check to see if there is a PrecursorIonInformation at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// An index equal to Count is ignored, so this can't append.
				List.Insert(index, objPrecursorIonInformation);
			}
		}

		/// <summary>
		/// Checks the same five fields as PrecursorEqual against each stored item in order; the
		/// first match ends the loop.
		/// </summary>
		public bool Contains(PrecursorIonInformation objPrecursorIonInformation)
		{
			bool bMatched = false;

			foreach(PrecursorIonInformation objPrecursorIonInformation1 in this)
			{
				if((objPrecursorIonInformation1.PrecursorMonoMass.Equals(objPrecursorIonInformation.PrecursorMonoMass))
					&&(objPrecursorIonInformation1.PrecursorMZ.Equals(objPrecursorIonInformation.PrecursorMZ))
					&&(objPrecursorIonInformation1.PrecursorZ.Equals(objPrecursorIonInformation.PrecursorZ))
					&&(objPrecursorIonInformation1.Sequence.Equals(objPrecursorIonInformation.Sequence))
					&&(objPrecursorIonInformation1.SequenceName.Equals(objPrecursorIonInformation.SequenceName)))
				{
					bMatched = true;
					break;
				}
			}
			return(bMatched);
		}
		public int IndexOf(PrecursorIonInformation objPrecursorIonInformation)
		{
			return(List.IndexOf(objPrecursorIonInformation));
		}
	}
	#endregion
	
	#region FragmentIonInfoDetails

	/// <summary>
	/// Summary description for FragmentIonInfoDetails.
	/// </summary>
	public class FragmentIonInfoDetails : IComparer 
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer-FragmentIonInfoDetails", "FragmentIonInfoDetails");

		/// <summary>
		/// Sort also creates an instance only to use as a comparer, so these starting values play
		/// no part in ordering.
		/// </summary>
		public FragmentIonInfoDetails()
		{
			intFragmentIonZ = 0;
			dblFragmentIonMZ = 0;
			strComments = "";
		}

		private int intFragmentIonZ;

		private double dblFragmentIonMZ;
		
		private string strComments;

		public int FragmentIonZ
		{
			get
			{
				return intFragmentIonZ;
			}
			set
			{
				intFragmentIonZ = value;
			}
		}
		
		public double FragmentIonMZ
		{
			get
			{
				return dblFragmentIonMZ;
			}
			set
			{
				dblFragmentIonMZ = value;
			}
		}
		
		public string Comments
		{
			get
			{
				return strComments;
			}
			set
			{
				strComments  = string.Copy(value);
			}
		}

		/// <summary>
		/// Orders by FragmentIonMZ ascending and ignores charge and comments, so 150.05 sorts
		/// before 220.0 whatever their charges. Both arguments must be FragmentIonInfoDetails:
		/// other types throw InvalidCastException, and null throws NullReferenceException.
		/// double.CompareTo places NaN before every number.
		/// </summary>
		public int Compare(object x, object y)
		{
			double dblArg1 = ((FragmentIonInfoDetails)x).FragmentIonMZ;
			double dblArg2 = ((FragmentIonInfoDetails)y).FragmentIonMZ;
			return(dblArg1.CompareTo(dblArg2));
		}
	}
	#endregion
	
	#region FragmentIonInfoDetailsCollection

	/// <summary>
	/// Summary description for FragmentIonInfoDetailsCollection.
	/// </summary>
	public class FragmentIonInfoDetailsCollection : System.Collections.CollectionBase
	{
		protected static System.Diagnostics.TraceSwitch	ts	= new TraceSwitch("PeptideServer", "");

		public void Add( FragmentIonInfoDetails objFragmentIonInfoDetails)
		{
			List.Add(objFragmentIonInfoDetails);
		}
		public void Remove( FragmentIonInfoDetails objFragmentIonInfoDetails)
		{
			List.Remove(objFragmentIonInfoDetails);

		}

		// This method removes an item from the collection based on its index
		public void RemoveAtIndex(int index)
		{
			// Check to see if there is a FragmentIonInfoDetails at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// Out-of-range indexes are ignored rather than throwing.
				List.RemoveAt(index);
			}
		}

		public FragmentIonInfoDetails this[int Index] 
		{
			get 
			{
				return((FragmentIonInfoDetails)List[Index]);
			}
			set  
			{
				List[Index] = value;
			}
		}
		public void Insert(int index, FragmentIonInfoDetails objFragmentIonInfoDetails)
		{
			// Check to see if there is a FragmentIonInfoDetails at the supplied index.
			if ((index >this.Count-1)||(index < 0))
			{
			} 
			else 
			{
				// An index equal to Count is ignored, so this can't append.
				List.Insert(index, objFragmentIonInfoDetails);
			}
		}

		/// <summary>
		/// Matches on comments, m/z and charge by exact value, whereas IndexOf below needs the same
		/// instance.
		/// </summary>
		public bool Contains(FragmentIonInfoDetails objFragmentIonInfoDetails)
		{
			bool bMatched = false;

			foreach(FragmentIonInfoDetails objFragmentIonInfoDetails1 in this)
			{
				if((objFragmentIonInfoDetails1.Comments.Equals(objFragmentIonInfoDetails.Comments))
					&&(objFragmentIonInfoDetails1.FragmentIonMZ.Equals(objFragmentIonInfoDetails.FragmentIonMZ))
					&&(objFragmentIonInfoDetails1.FragmentIonZ.Equals(objFragmentIonInfoDetails.FragmentIonZ)))
				{
					bMatched = true;
					break;
				}
			}
			return(bMatched);
		}
		public int IndexOf(FragmentIonInfoDetails objFragmentIonInfoDetails)
		{
			return(List.IndexOf(objFragmentIonInfoDetails));
		}

		/// <summary>
		/// This method will sort the Array List.
		/// </summary>
		public void Sort()
		{
			// Sorts InnerList in place with a throwaway comparer; for example, m/z 300.1, 150.05
			// and 220.0 become 150.05, 220.0 and 300.1. ArrayList.Sort isn't stable, so items with
			// equal m/z may swap order.
			IComparer myComparer = new FragmentIonInfoDetails();
			InnerList.Sort(myComparer);
		}
	}
	#endregion
}
