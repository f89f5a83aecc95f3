/*
 * Holds the outcome of a sequence coverage calculation: digest locations, percentage coverage, the
 * sequence definition used, a mass, a match flag and count, and the data file name. Callers set
 * the values through plain properties that make no checks. Serialization is custom: GetObjectData
 * writes a version number and each field under keys prefixed with the class name, and the
 * protected constructor reads the same keys back, accepting only version 0.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Schema;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
	public class SequenceCoverageResults : ISequenceCoverageResults, ISerializable
	{
		readonly int m_version;
		DigestLocationCollection m_locations;
		double m_percentageCoverage;
		IPSetSequenceDefinition m_psSeqDef;
		double m_mass;
		bool m_sequencematch;
		int m_matchCount;
		string m_fileName;
		
		public SequenceCoverageResults ()
		{
			// A new result starts with an empty location collection, a fresh sequence definition,
			// sequenceMatch true, and coverage, mass and count at zero.
			m_locations = new DigestLocationCollection ();
			m_percentageCoverage = 0.0;
			psSeqDef = new PSetSequenceDefinition ();
			m_mass = (double)0;
			m_sequencematch = true;
			m_matchCount = 0;
			m_fileName = string.Empty;
		}
		
		#region ISerializable implementation
		void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
		{
			// The key names must match those read in the deserialization constructor exactly;
			// renaming one on either side stops stored data from being read.
			string prefix = "SequenceCoverageResults+";
			info.AddValue (prefix + "m_version" , m_version);
			info.AddValue (prefix + "m_locations", m_locations, typeof(DigestLocationCollection));
			info.AddValue (prefix + "m_percentageCoverage", m_percentageCoverage, typeof(double));
			info.AddValue (prefix + "m_psSeqDef", m_psSeqDef, typeof(IPSetSequenceDefinition));
			info.AddValue (prefix + "m_mass", m_mass, typeof(double));
			info.AddValue (prefix + "m_sequencematch", m_sequencematch, typeof(bool));
			info.AddValue (prefix + "m_matchCount", m_matchCount, typeof(Int32));
			info.AddValue (prefix + "m_fileName", m_fileName, typeof(string));
		}
		
		protected SequenceCoverageResults (SerializationInfo info, StreamingContext context)
		{
			try {
				string prefix = "SequenceCoverageResults+";
				int version = info.GetInt32 (prefix + "m_version");
				// Any version other than 0 throws SerializationException before any field is read,
				// so only data written as version 0 can be loaded.
				if (version != 0) {
					throw new SerializationException ("Unrecognized m_version for SequenceCoverageResults deserialization: "
                                                      + version.ToString());
				}
				if (version == 0) {
					// Each value is read with the same key and type it was written with, then cast
					// back to the field type.
					m_locations = (DigestLocationCollection)(info.GetValue (prefix + "m_locations",
                                                                            typeof(DigestLocationCollection)));
					m_percentageCoverage = (double)(info.GetValue (prefix + "m_percentageCoverage", typeof(double)));
					m_psSeqDef = (IPSetSequenceDefinition)(info.GetValue (prefix + "m_psSeqDef",
                                                                          typeof(IPSetSequenceDefinition)));
					m_mass = (double)(info.GetValue (prefix + "m_mass", typeof(double)));
					m_sequencematch = (bool)(info.GetValue (prefix + "m_sequencematch", typeof(bool)));
					m_matchCount = (int)(info.GetValue (prefix + "m_matchCount", typeof(Int32)));
					m_fileName = (string)(info.GetValue (prefix + "m_fileName", typeof(string)));
				}
			} catch {
				throw;
			}
		}
		#endregion
		
		#region ISequenceCoverageResults implementation
		public DigestLocationCollection locations
		{
			get {
				return m_locations;
			}
			set {
				m_locations = value;
			}
		}
		
		public double percentageCoverage
		{
			get {
				return m_percentageCoverage;
			}
			set {
				m_percentageCoverage = value;
			}
		}
		#endregion
		
		#region ISequenceCoverage implementation
		public IPSetSequenceDefinition psSeqDef
		{
			get {
				return m_psSeqDef;
			}
			set {
				m_psSeqDef = value;
			}
		}
		
		public double mass
		{
			get {
				return m_mass;
			}
			set {
				m_mass = value;
			}
		}
		
		public bool sequenceMatch
		{
			get {
				return m_sequencematch;
			}
			set {
				m_sequencematch = value;
			}
		}
		
		public int matchCount
		{
			get {
				return m_matchCount;
			}
			set {
				m_matchCount = value;
			}
		}

		public string dataFileName
		{
			get {
				return m_fileName;
			}
			set {
				m_fileName = value;
			}
		}        
		#endregion
		
		public override string ToString ()
		{
			// Shows the sequence definition's CombinedName; if psSeqDef has been set to null, this
			// throws NullReferenceException.
			return this.m_psSeqDef.CombinedName;
		}
	}
}
